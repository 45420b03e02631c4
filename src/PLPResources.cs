/*
 * Loads game assets from Unity's Resources folders and reads or writes files under a
 * platform-specific base folder. Each public helper except GetTerrainById first calls
 * CreateInstance, which creates the single loader object once and sets resourcePath. Prefab
 * loaders instantiate what they find. When the prefab is missing they return either null or a
 * short-lived placeholder. Sprite, material and text loaders return the asset itself, terrain
 * files on disk are gzip-compressed JSON, and the file helpers delegate to PLPFileSystem with
 * resourcePath as the root.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;

using System.Text;


public class PLPResources : MonoBehaviour
{

    /// <summary>
    /// Set once by CreateInstance; a non-null value is what stops the loader object from being
    /// created a second time.
    /// </summary>
    public static PLPResources instance;
    /// <summary>
    /// Root folder for every disk read and write; it stays empty until CreateInstance runs.
    /// </summary>
    public static string resourcePath = string.Empty;

    public static GameObject instanceObj;

    /// <summary>
    /// Name of the level bundle file SaoLevel last requested, kept so a repeat request for the same
    /// bundle can be skipped.
    /// </summary>
    public static string saoLevelAssetName = string.Empty;
    public static AssetBundle saoLevelAsset;
    // Use this for initialization
    void Start()
    {
      
    }
    /// <summary>
    /// Creates the loader GameObject and picks resourcePath from the running platform. The checks
    /// are separate ifs, but only one platform can match. Standalone builds keep dataPath plus
    /// StreamingAssetsPC, Android and iOS use the writable persistentDataPath, and the Windows and
    /// macOS editors use the project's StreamingAssets folder.
    /// </summary>
    static void CreateInstance()
    {
        if (instance != null)
            return;
        instanceObj = new GameObject("PLPResourcesLoader");
        
        instance = instanceObj.AddComponent<PLPResources>();
        resourcePath = Application.dataPath + "/StreamingAssetsPC";
        if (Application.platform == RuntimePlatform.Android)
        {
            resourcePath = Application.persistentDataPath;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            resourcePath = Application.persistentDataPath;
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            resourcePath = Application.dataPath + "/StreamingAssets";
        }
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            resourcePath = Application.dataPath + "/StreamingAssets";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Instantiates a prefab from Resources/BattleUnit. A missing prefab yields an empty
    /// placeholder object that destroys itself after two seconds, so callers always receive a
    /// non-null GameObject.
    /// </summary>
    public static GameObject PLPGetUnit(string unitname)
    {
        CreateInstance();

       Object resource= Resources.Load("BattleUnit/"+unitname);
       if (resource == null)
       {
           GameObject o = new GameObject("miss SAOToolObj:" + unitname);
           Destroy(o, 2f);

           return o;
       }
        return Instantiate(resource) as GameObject;
    }
    /// <summary>
    /// Looks up the battle-unit record for the id to get its model name, then instantiates that
    /// model. Returns null when no PLPGameContainer exists, and a two-second placeholder when the
    /// model prefab is missing.
    /// </summary>
    public static GameObject PLPGetExplorEnemy(int id)
    {
        CreateInstance();
        if (PLPGameContainer.Instance == null)
        {
            return null;
        }
        BattleUnitData bd = PLPGameContainer.Instance.versionContainer.GetBattleUnitDataById(id);
        GameObject resource = Resources.Load<GameObject>("BattleUnit/" + bd.ModelId);
        if (resource == null)
        {
            GameObject o = new GameObject("miss SAOToolObj:" + id);
            Destroy(o, 2f);

            return o;
        }
   
        GameObject o2= Instantiate(resource) ;
        BattleUnitController but = o2.GetComponent<BattleUnitController>();
        // The battle controller and AI components are disabled and then removed with
        // DestroyImmediate, so they are already gone when the caller receives the object.
        if(but != null)
        {
            but.enabled = false;
            GameObject.DestroyImmediate(but);
        }
        BattleUnitAIModule bam = o2.GetComponent<BattleUnitAIModule>();
        if (bam != null)
        {
            bam.enabled = false;
            GameObject.DestroyImmediate(bam);
        }
        return o2;
    }
    public static GameObject PLPGetExplorPlayer(string id)
    {
        CreateInstance();

        // Same placeholder rule as PLPGetUnit, but for prefabs in Resources/ExplorUnit.
        Object resource = Resources.Load("ExplorUnit/" + id );
        if (resource == null)
        {
            GameObject o = new GameObject("miss SAOToolObj:" + id);
            Destroy(o, 2f);

            return o;
        }
        return Instantiate(resource) as GameObject;
    }
    /// <summary>
    /// This and the following prefab loaders differ only in their Resources folder; unlike the unit
    /// loaders they return null for a missing prefab, so callers must check the result.
    /// </summary>
    public static GameObject PLPToolObj(string toolname)
    {
        CreateInstance();

        Object resource = Resources.Load("FXPublic/" + toolname);
        if (resource == null)
        {
            return null;
        }
        return Instantiate(resource) as GameObject;
    }
    public static GameObject PLPPickUpObj(string toolname)
    {
        CreateInstance();

        Object resource = Resources.Load("ExplorPickUp/" + toolname);
        if (resource == null)
        {
            return null;
        }
        return Instantiate(resource) as GameObject;
    }
    public static GameObject PLPTerrainObj(string toolname)
    {
        CreateInstance();

        Object resource = Resources.Load("TerrainField/" + toolname);
        if (resource == null)
        {
            return null;
        }
        return Instantiate(resource) as GameObject;
    }
    public static GameObject PLPWorldTerrainObj(string toolname)
    {
        CreateInstance();

        // Reads from the same TerrainField folder as PLPTerrainObj.
        Object resource = Resources.Load("TerrainField/" + toolname);
        if (resource == null)
        {
            return null;
        }
        return Instantiate(resource) as GameObject;
    }
    public static GameObject PLPScenarioObj(string toolname)
    {
       CreateInstance();

        Object resource = Resources.Load("Scenario/" + toolname);
        if (resource == null)
        {
            return null;
        }
        return Instantiate(resource) as GameObject;
    }
    public static RectTransform PLPUIObj(string toolname)
    {
        CreateInstance();

        // Loading as RectTransform finds only prefabs whose root has a RectTransform; Instantiate
        // clones the whole GameObject and returns the clone's RectTransform.
        RectTransform resource =  Resources.Load<RectTransform>("UI/" + toolname);
        if (resource==null)
        {
            return null;
        }
        return Instantiate(resource) ;
    }
    public static Sprite PLPUIBattleDamageSprite(string spritename)
    {
        CreateInstance();

        // Returns the sprite asset itself, or null when it is missing; no placeholder is made for
        // sprites.
        Sprite resource = Resources.Load<Sprite>("Sprite/Battle_Damage/" + spritename);
        return resource;
    }
    public static Sprite PLPUIBattleSkillIconSprite(string spritename)
    {
        CreateInstance();

        Sprite resource = Resources.Load<Sprite>("Sprite/Battle_SkillIcon/" + spritename);
        return resource;
    }
    public static Sprite GetNatureSpriteById(int natureId)
    {
        CreateInstance();
        string filename = string.Empty;
        // Ids 0 to 5 follow the same nature order as PLPTools.GetNatrueName, each mapped to a file
        // in Sprite/Battle_Nature.
        switch(natureId)
        {
            case 0://普通
                filename = "wu";
                break;
            case 1://火
                filename = "huo";
                break;
            case 2://水
                filename = "shui";
                break;
            case 3://木
                filename = "mu";
                break;
            case 4://光
                filename = "guang";
                break;
            case 5://暗
                filename = "an";
                break;
            default:
                break;
        }

        Sprite resource = Resources.Load<Sprite>("Sprite/Battle_Nature/" + filename);
        return resource;
    }
    public static Sprite PLPSpriteByType(string sprittype, string spritename)
    {
        CreateInstance();
        // Builds the path as Sprite/<sprittype>/<spritename>, so PLPSpriteByType("Battle_Damage",
        // x) loads the same sprite as PLPUIBattleDamageSprite(x).
        Sprite resource = Resources.Load<Sprite>("Sprite/"+sprittype+"/" + spritename);
        return resource;
    }
    public static GameObject SAOFXObj(string toolname)
    {
        CreateInstance();

        // Returns the prefab asset, not an instance, so the caller has to instantiate it; a
        // missing effect falls back to the FXSkill/Empty prefab.
        Object resource = Resources.Load("FXSkill/" + toolname);
        if (resource == null)
        {
           return Resources.Load("FXSkill/Empty") as GameObject;
        }
        return resource as GameObject;
    }
    public static TextAsset PLPSkillData(string id)
    {
        CreateInstance();
        return Resources.Load<TextAsset>("BattleSkill/" + id);
    }
    
    public static Material PLPMaterial(string metname)
    {
        CreateInstance();

        Material resource = Resources.Load<Material>("FXPublic/" + metname);
        if (resource == null)
        {
            return null;
        }
        return resource;
    }
   

    public static string PLPText(string textname)
    {
        CreateInstance();

        // A missing text asset gives an empty string rather than null.
        TextAsset resource = (Resources.Load("Text/" + textname)) as TextAsset;
        if (resource == null)
        {
            return string.Empty;
        }
        return resource.text;
    }
    public static  plpt GetTerrainById( string levelname)
    {

        
        // This reader does not call CreateInstance, so resourcePath must already have been set by
        // an earlier helper call; File.OpenRead throws if the file does not exist.
        Debug.Log(resourcePath +"/"+ levelname + ".txt");
        GZipInputStream s = new GZipInputStream(File.OpenRead(resourcePath + "/" + levelname + ".txt"));

        string text = string.Empty;
        int size = 2048;
        byte[] writeData = new byte[size];
        Decoder decoder = Encoding.UTF8.GetDecoder();
        char[] charData = new char[Encoding.UTF8.GetMaxCharCount(size)];
        // Decompresses in 2048-byte reads, appending each decoded chunk, and stops after the first
        // read that returns fewer bytes than a full buffer.
        while (size > 0)
        {
            size = s.Read(writeData, 0, size);
            int charCount = decoder.GetChars(writeData, 0, size, charData, 0);
            string str = new string(charData, 0, charCount);
            text += str;

            if (size < 2048)
            {
                break;
            }
        }
        s.Close();

        return Newtonsoft.Json.JsonConvert.DeserializeObject<plpt>(text);

    }
    public static plpw GetWorldTerrainById(string levelname)
    {
        // A missing file under Terrain returns null instead of throwing; ExistFile also sets
        // resourcePath before the path below is built.
        if (!ExistFile("Terrain/" + levelname + ".txt"))
        {
            return null;
        }
        GZipInputStream s = new GZipInputStream(File.OpenRead(resourcePath + "/Terrain/" + levelname + ".txt"));

        // The whole decompressed stream is decoded in one ReadToEnd before being deserialized into
        // plpw.
        StreamReader reader = new StreamReader(s);
         string text = reader.ReadToEnd();
        s.Close();
         plpw fpareawork = Newtonsoft.Json.JsonConvert.DeserializeObject<plpw>(text);

         return fpareawork;
    }
    /// <summary>
    /// 根据关卡ID获取模式配置
    /// </summary>
    /// <param name="levelname"></param>
    /// <returns></returns>
    public static WWW SaoLevel(string levelname)
    {
        CreateInstance();

        // The bundle name is the part of levelname before the first underscore plus ".saolevel",
        // so "12_3" gives "12.saolevel". No underscore (-1) or a leading one (0) returns null.
        int i = levelname.IndexOf("_");
        
       
        if (i < 1)
        {
            return null;
        }
        string temp = levelname.Substring(0, i)+ ".saolevel";
        // Null here means this bundle name was already requested.
        if (temp == saoLevelAssetName)
        {
            return null;
        }

        // The stored name is cleared first, and Unload(true) also unloads every object loaded from
        // the previous bundle.
        saoLevelAssetName = string.Empty;
        if (saoLevelAsset != null)
        {
             saoLevelAsset.Unload(true);
        }

        // The returned WWW reads the local file asynchronously, so the caller must wait for it to
        // finish before using its data; a missing file leaves saoLevelAssetName empty and returns
        // null.
        if(PLPFileSystem.ExistFile(resourcePath, temp))
        {
            saoLevelAssetName = temp;
            return new WWW("file://" + resourcePath + "//" + temp);
        }
    
        return null;
    }
    /// <summary>
    /// These helpers take paths relative to resourcePath and pass them on to PLPFileSystem.
    /// </summary>
    public static bool ExistFile(string filename)
    {
        CreateInstance();
        return PLPFileSystem.ExistFile(resourcePath, filename);
    }
    public static bool ExistFolder(string filename)
    {
        CreateInstance();
        return PLPFileSystem.ExistFolder(resourcePath, filename);
    }
    public static void CreateFolder(string filename)
    {
        CreateInstance();
        PLPFileSystem.CreateFolder(resourcePath, filename);
    }
    public static string GetText(string textname)
    {
        CreateInstance();
        // A missing file returns an empty string, the same result as an empty file.
        if (PLPFileSystem.ExistFile(resourcePath, textname))
        {
            return PLPFileSystem.ReadFile(resourcePath, textname);
        }

   
        return string.Empty;

    }
    public static bool Writebyte2Disc(byte[] Data, string url)
    {
        // Both write helpers return true whatever CreateFile does.
        CreateInstance();

        PLPFileSystem.CreateFile(resourcePath, url, Data);

        return true;
    }
    public static bool WriteText2Disc(string Data, string url)
    {
        CreateInstance();

        PLPFileSystem.CreateFile(resourcePath, url, Data);

        return true;
    }
    public static void CopyStreamFile(string src,string dec)
    {
        CreateInstance();

        // Copies a file shipped in StreamingAssets into the resourcePath folder.
        PLPFileSystem.CopyFile( Path.Combine(Application.streamingAssetsPath, src),Path.Combine( resourcePath,dec));
    }
    public static void CopyStreamFolder(string src, string dec)
    {
        CreateInstance();
        PLPFileSystem.CopyFile( Path.Combine(Application.streamingAssetsPath, src),Path.Combine(resourcePath,dec));
    }
}
