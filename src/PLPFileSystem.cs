/*
 * Static helpers for local files and for copying bundled files out; most of them join path and
 * name with a double slash. Text writes replace the whole file. Reads print the error and return
 * null when they fail. The copy helpers block until the source is fully read.
 */
using UnityEngine;
using System.IO;

public class PLPFileSystem : MonoBehaviour {

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//判断文件是否存在
	public static bool ExistFile(string path, string name) {
		FileInfo file = new FileInfo(path + "//" + name);
		return file.Exists;
	}

	//判断文件夹是否存在
	public static bool ExistFolder(string path, string name) {
		DirectoryInfo folder = new DirectoryInfo(path + "//" + name);
		return folder.Exists;
	}

	//创建文件夹
	public static void CreateFolder(string path, string name) {
		Directory.CreateDirectory(path + "//" + name);
	}

	//创建文本文件
	public static void CreateFile(string path, string name, string info) {
		// CreateText overwrites an existing file and throws if the folder does not exist.
		StreamWriter sw;
		FileInfo file = new FileInfo(path + "//" + name);
		sw = file.CreateText();
		sw.Write(info);
		sw.Close();
		sw.Dispose();
	}

    //创建文本文件
	public static void CreateFile(string filename, string info)
    {
		StreamWriter sw;
        FileInfo file = new FileInfo(filename);
		sw = file.CreateText();
		sw.Write(info);
		sw.Close();
		sw.Dispose();
	}

	//创建二进制文件
	public static void CreateFile(string path, string name, byte[] data) {
		// Create truncates an existing file, so no bytes past data.Length remain.
		FileStream file = new FileStream(path + "//" + name, FileMode.Create);
		file.Write(data, 0, data.Length);
		file.Close();
		file.Dispose();
	}

	//读取文本文件
	public static string ReadFile(string path, string name) {
		// Only the open is guarded: a failure there prints the exception and returns null, while
		// an error during the later read still throws.
		StreamReader sr = null;
		try{
			sr = File.OpenText(path + "//" + name);
		}catch(System.Exception ex){
			print(ex.ToString());
			return null;
		}
		string str = sr.ReadToEnd();
		sr.Close();
		sr.Dispose();
		return str;
	}

    //从包拷贝文件
	public static void CopyFile(string src, string dec) {



        string sourcePath = src;
        string targetPath = dec;
        WWW w;


        if (Application.platform == RuntimePlatform.Android)
        {
            w = new WWW(sourcePath);
        }
        else
        {
             w = new WWW("file:///" + sourcePath);
        }


        // Spins on the calling thread until WWW finishes, so the call blocks the frame for the
        // whole read. FileMode.Create then replaces any existing target.
        while (!w.isDone)
        {
        }
        FileStream file = new FileStream(targetPath, FileMode.Create);
        file.Write(w.bytes, 0, w.bytes.Length);
        file.Flush();
        file.Close();
    }

    //从包拷贝文件夹
    public static void CopyFolder(string src, string dec)
    {
        // Works the same way as CopyFile: it fetches one source and writes its bytes to dec.
        string sourcePath = src;
        string targetPath = dec;
        WWW w;


        if (Application.platform == RuntimePlatform.Android)
        {
            w = new WWW(sourcePath);
        }
        else
        {
            w = new WWW("file:///" + sourcePath);
        }

        while (!w.isDone)
        {
        }
        FileStream file = new FileStream(targetPath, FileMode.Create);
        file.Write(w.bytes, 0, w.bytes.Length);
        file.Flush();
        file.Close();
    }

	//读取二进制文件
	public static byte[] ReadByte(string path, string name) {
		try{
			// Prints the message and returns null when reading fails for any reason.
			byte[] bytes = File.ReadAllBytes(path + "//" + name);
			return bytes;
		}catch(System.Exception ex){
			print(ex.Message);
			return null;
		}
	}

	//删除文件
	public static void DeleteFile(string path, string name) {
		File.Delete(path + "//" + name);
	}
}
