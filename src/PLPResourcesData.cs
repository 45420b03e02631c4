/*
 * Pairs a loaded asset with a flag that is set once its coroutine load has finished.
 */
using UnityEngine;

public class PLPResourcesData {
	/// <summary>
	/// 在Dictionary信息Push后
	/// 再利用协成加载资源
	/// true 为加载完成
	/// false 为未加载完成
	/// </summary>
	public bool ready;
	/// <summary>
	/// 加载的资源
	/// </summary>
	public Object res;
}
