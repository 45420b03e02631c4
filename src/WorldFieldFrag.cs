/*
 * Map tile tagged with an area id and an explore id. Init snaps the inherited x, y and z to the
 * rounded world position. In the editor, the tile draws a translucent flat cube tinted by its area
 * and a thin tall post tinted by its explore id.
 */
using UnityEngine;

public class WorldFieldFrag : PLPFieldFrag {

    public int areaId;
    public int explorId;

    public void Init()
    {
        // Mathf.RoundToInt rounds halves to even: 2.6 gives 3 and 2.5 gives 2.
        x = Mathf.RoundToInt(transform.position.x);
        y = Mathf.RoundToInt(transform.position.y);
        z = Mathf.RoundToInt(transform.position.z);
    }

    void OnDrawGizmos()
    {
        if(areaId > 0)
        {
            // The tint channel is picked by id % 3 and its strength is (7 - id/3)/7. For example,
            // areaId 4 gives id 4 and green at (7 - 1.33)/7 ≈ 0.81.
            int id = areaId % 51;
            float r = 0;
            float g = 0;
            float b = 0;
            switch(id % 3)
            {
                case 0:
                    r = (7f - id / 3f) / 7f;
                    break;
                case 1:
                    g =  (7f - id / 3f) / 7f;
                    break;
                case 2:
                    b =  (7f - id / 3f) / 7f;
                    break;
            }

            Gizmos.color = new Color(r,g,b,0.3f);

            Gizmos.DrawCube(transform.position + new Vector3(0,0.05f,0), new Vector3(0.8f,0.1f,0.8f));
        }

        if(explorId > 0)
        {
            // Here id is already 0 to 2, so explorId 5 gives id 2 and blue at (7 - 0.67)/7 ≈ 0.90.
            int id = explorId % 3;
            float r = 0;
            float g = 0;
            float b = 0;
            switch(id % 3)
            {
                case 0:
                    r = (7f - id / 3f) / 7f;
                    break;
                case 1:
                    g =  (7f - id / 3f) / 7f;
                    break;
                case 2:
                    b =  (7f - id / 3f) / 7f;
                    break;
            }
            
            Gizmos.color = new Color(r,g,b,0.3f);
            
            Gizmos.DrawCube(transform.position + new Vector3(0,0.05f,0), new Vector3(0.15f,2f,0.15f));
        }
    }
}
