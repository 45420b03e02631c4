/// <summary>
/// Marks a terrain piece with its grid coordinates x, y and z.
/// </summary>
public class PLPFieldFrag : UnityEngine.MonoBehaviour
{
	public int x = 0, y = 0, z = 0;

}
