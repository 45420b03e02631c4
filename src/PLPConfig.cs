/*
 * Holds player settings and login fields. Save serializes every public field, the login password
 * included, as JSON and writes it to plpConfig.txt through PLPResources.WriteText2Disc.
 */
using UnityEngine;
using Newtonsoft.Json;

public class PLPConfig {
	/// <summary>
	/// 连接服务器
	/// </summary>
	/// <value>The name of the login.</value>
	public string LoginName;
	/// <summary>
	/// Gets or sets the login PWD.
	/// </summary>
	/// <value>The login PWD.</value>
	public string LoginPwd;
	/// <summary>
	/// 连接地址
	/// </summary>
	/// <value>The login adress.</value>
	public string LoginAdress;
	/// <summary>
	/// 连接端口号
	/// </summary>
	/// <value>The login port.</value>
	public int LoginPort;

	/// <summary>
	/// 对战是否自动
	/// </summary>
	/// <value><c>true</c> if battle auto play; otherwise, <c>false</c>.</value>
	public bool battleAutoPlay;
	/// <summary>
	/// 对战速度
	/// </summary>
	/// <value>The battle speed.</value>
	public int battleSpeed;
	/// <summary>
	/// 声音控制
	/// </summary>
	/// <value>The sound v.</value>
	public float soundV;
	/// <summary>
	/// 音乐控制
	/// </summary>
	/// <value>The music v.</value>
	public float musicV;

	/// <summary>
	/// battleSpeed defaults to 1. The flag, volumes, port and strings start at their type defaults.
	/// </summary>
	public PLPConfig () {
		battleSpeed = 1;
	}
	
	/// <summary>
	/// 保存
	/// </summary>
	public void Save()
	{
        string result = JsonConvert.SerializeObject(this);
		PLPResources.WriteText2Disc(result, "plpConfig.txt");
	}
}
