/*
 * Static helpers shared across the game: name lookups for nature and item-type ids, parsing and
 * formatting of list strings, and screen or world to UI coordinate conversion. The class also
 * handles weighted enemy spawn selection with an optional weather modifier, a time-window check,
 * UI parenting and line wrapping. Lists use commas between values and semicolons between rows, and
 * int22str and float22str write the same layout that str2int2 and str2float2 read back. None of
 * the helpers keep state; the position converters depend on Camera.main and the current screen
 * size.
 */
using UnityEngine;


using System.Collections.Generic;
using System.Globalization;


public class PLPTools : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 传入宠物属性枚举值，返回枚举名
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetNatrueName(int id)
    {
        // Ids 0 to 5 map to nature names; any other id returns an empty string.
        string name = string.Empty;
        switch (id)
        {
            case 0:
                name = "无";
                break;
            case 1:
                name = "火";
                break;
            case 2:
                name = "水";
                break;
            case 3:
                name = "木"; 
                break;
            case 4:
                name = "光";
                break;
            case 5:
                name = "暗";
                break;
            default:
                break;

        }
        return name;
    }


    public static string GetItemTypeNameByType(int id)
    {
        // Ids 5 and 7, and any id outside the listed cases, return an empty string.
        string name = string.Empty;
        switch (id)
        {
            case 0://"特殊道具"
                name = "特殊道具";
                break;
            case 1://"回复类"
                name = "回复类";
                break;
            case 2://"宠物蛋"
                name = "宠物蛋";
                break;
            case 3://"武器"
                name = "武器";
                break;
            case 4://"食材"
                name = "食材";
                break;
            case 6://"消耗类"
                name = "消耗类";
                break;
            case 8:
                name = "机关类";
                break;
            default:
                break;

        }
        return name;
    }


    /// <summary>
    /// 将字符串转换为列表
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static List<Vector2> str2vec2(string str)
    {
        // Semicolons become commas and spaces are removed, so all rows flatten into one number
        // list read two at a time: "1, 2; 3, 4" gives (1,2) and (3,4). Null gives an empty list.
        List<Vector2> vec2lis = new List<Vector2>();
        if(str == null)
        {
            return vec2lis;
        }
        string tempstr = str.Replace(";", ",");
        tempstr = tempstr.Replace(" ", string.Empty);
        List<float> l = str2float(tempstr);
        for (int i = 0; i < l.Count;i+=2)
        {
            vec2lis.Add( new Vector2(l[i], l[i + 1]));
        }
        return vec2lis;
       
    }
    /// <summary>
    /// Same flattening as str2vec2, read three at a time: "0,1,2;3,4,5" gives (0,1,2) and (3,4,5).
    /// </summary>
    public static List<Vector3> str2vec3(string str)
    {
        List<Vector3> vec3lis = new List<Vector3>();
        if (str == null)
        {
            return vec3lis;
        }
        string tempstr = str.Replace(";", ",");
        tempstr = tempstr.Replace(" ", string.Empty);
        List<float> l = str2float(tempstr);
        for (int i = 0; i < l.Count; i += 3)
        {
            vec3lis.Add(new Vector3(l[i], l[i + 1], l[i + 2]));
        }
        return vec3lis;
    }
    /// <summary>
    /// Scans with IndexOf and parses each comma-separated piece with float.Parse, which throws on
    /// text that is not a number. The piece after the last comma is added only when it is
    /// non-empty, so "1,2," gives [1,2], and an empty string gives an empty list.
    /// </summary>
    public static List<float> str2float(string str)
    {
        List<float> lis = new List<float>();
        if (str == null)
        {
            return lis;
        }

        int i = 0;
        int j = str.IndexOf(",", i);

        while (j > 0)
        {
            lis.Add(float.Parse(str.Substring(i, j - i), CultureInfo.InvariantCulture));
            i = j + 1;

            j = str.IndexOf(",", i);
        }
        if (i < str.Length)
        {
            lis.Add(float.Parse(str.Substring(i, str.Length - i), CultureInfo.InvariantCulture));
        }
        return lis;

    }
    /// <summary>
    /// Splits rows on semicolons with the same scan, then parses each row with str2float: "1,2;3"
    /// gives [[1,2],[3]].
    /// </summary>
    public static List<List<float>> str2float2(string str)
    {
        List<List<float>> lis = new List<List<float>>();
        if (str == null)
        {
            return lis;
        }
        List<string> strl = new List<string>();
        int i = 0;
        int j = str.IndexOf(";", i);
        while (j > 0)
        {
            strl.Add(str.Substring(i, j - i));
            i = j + 1;
            j = str.IndexOf(";", i);
        }
        if (i < str.Length)
        {
            strl.Add(str.Substring(i, str.Length - i));
        }
        
        for (int k = 0; k < strl.Count;k++)
        {
            List<float> t = str2float(strl[k]);
            lis.Add(t);
        }
        return lis;
    }
    /// <summary>
    /// Integer form of str2float2: "1,2;3,4" gives [[1,2],[3,4]], and a non-integer piece makes
    /// int.Parse throw.
    /// </summary>
    public static List<List<int>> str2int2(string str)
    {
        List<List<int>> lis = new List<List<int>>();
        if (str == null)
        {
            return lis ;
        }
        List<string> strl = new List<string>();
        int i = 0;
        int j = str.IndexOf(";", i);
        while (j > 0)
        {
            strl.Add(str.Substring(i, j - i));
            i = j + 1;
            j = str.IndexOf(";", i);
        }
        if (i < str.Length)
        {
            strl.Add(str.Substring(i, str.Length - i));
        }
        for (int k = 0; k < strl.Count; k++)
        {
            lis.Add(str2int(strl[k]));
        }
        return lis;
    }
    /// <summary>
    /// Same comma scan as str2int, but the pieces stay as text and are not trimmed.
    /// </summary>
    public static List<string> str2strlist(string str)
    {
        List<string> lis = new List<string>();
        if (str == null)
        {
            return lis;
        }
        int i = 0;
        int j = str.IndexOf(",", i);

        while (j > 0)
        {
            lis.Add(str.Substring(i, j - i));
            i = j + 1;

            j = str.IndexOf(",", i);
        }
        if (i < str.Length)
        {
            lis.Add(str.Substring(i, str.Length - i));
        }
        return lis;
    }
    public static List<string> str2strlistSenario(string str)
    {
        List<string> lis = new List<string>();

        // Splits on '\n' only, so empty lines are kept as empty strings and a '\r' before a
        // newline stays at the end of its line.
        string[] tempstr = str.Split("\n".ToCharArray());
        for (int i = 0; i < tempstr.Length; i++)
        {
            lis.Add(tempstr[i]);
        }

        return lis;
    }
    public static List<List<string>> str2str2(string str)
    {
        List<List<string>> lis = new List<List<string>>();
        if (str == null)
        {
            return lis;
        }

        // String.Split keeps empty segments, and rows that come back with no pieces are skipped,
        // so "a,b;;c" gives [[a,b],[c]].
        string[] tempstr = str.Split(";".ToCharArray());

        foreach(string t in tempstr)
        {
            List<string> str2l =  str2strlist(t);
            if (str2l.Count < 1)
                continue;
            lis.Add(str2l);
        }
        return lis;
    }
    public static List<int> str2int(string str)
    {
        List<int> lis = new List<int>();
        if (str == null)
        {
            return lis;
        }
        int i = 0;
        int j = str.IndexOf(",", i);

        while (j > 0)
        {
            lis.Add(int.Parse(str.Substring(i, j - i)));
            i = j + 1;

            j = str.IndexOf(",", i);
        }
        if (i < str.Length)
        {
            lis.Add(int.Parse(str.Substring(i, str.Length - i)));
        }
        return lis;
  
    }
    /// <summary>
    /// Inverse of str2int: [1,2,3] gives "1,2,3", and an empty list gives an empty string.
    /// </summary>
    public static string int2str(List<int> lis)
    {
      


            string str = string.Empty;

            for (int i = 0; i < lis.Count;i++ )
            {
                if(i>0)
                {
                    str += ",";
                }
               
                str += string.Empty + lis[i];

            }

            return str;
       
    }
    /// <summary>
    /// Formats each row with int2str and joins the rows with semicolons: [[1,2],[3]] gives "1,2;3",
    /// which str2int2 reads back.
    /// </summary>
    public static string int22str(List<List<int>> lis)
    {
        
        string str = string.Empty;
        List<string> strlist = new List<string>();


        for (int i = 0; i < lis.Count;i++ )
        {
            strlist.Add(int2str(lis[i]));
        }



        for(int i=0;i<strlist.Count;i++ )
        {
            if(i>0)
            {
                str += ";";
            }
            str += string.Empty + strlist[i];
        }
        return str ;
    }
    public static string float2str(List<float> lis)
    {



        string str = string.Empty;

        for (int i = 0; i < lis.Count; i++)
        {
            if (i > 0)
            {
                str += ",";
            }

            str += lis[i].ToString(CultureInfo.InvariantCulture);

        }

        return str;

    }
    /// <summary>
    /// Same row and semicolon layout as int22str, built from float2str, and readable by str2float2.
    /// </summary>
    public static string float22str(List<List<float>> lis)
    {

        string str = string.Empty;
        List<string> strlist = new List<string>();


        for (int i = 0; i < lis.Count; i++)
        {
            strlist.Add(float2str(lis[i]));
        }



        for (int i = 0; i < strlist.Count; i++)
        {
            if (i > 0)
            {
                str += ";";
            }
            str += string.Empty + strlist[i];
        }
        return str;
    }

    public static void SetObjLayer(GameObject o,string layername)
    {
        // Passing true includes inactive descendants, and the object's own transform is in the
        // array, so the whole hierarchy gets the layer.
        Transform[] ts = o.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; i++) 
        {
            ts[i].gameObject.layer = LayerMask.NameToLayer(layername);
        }
    }
    /// <summary>
    /// 屏幕位置转换为UI所在的位置
    /// </summary>
    /// <returns>The to UIposition.</returns>
    /// <param name="mousepos">Mousepos.</param>
    public static Vector3 MouseToUIposition(Vector3 mousepos)
    {
        // Maps the point into a UI space 720 units tall, centred on the screen, with the width
        // scaled by the aspect ratio. On a 1920x1080 screen a viewport point (0.75, 0.5) gives x =
        // 0.25 × 720 × 1.778 ≈ 320 and y = 0.
        float panelWidth = 720f;//panel宽度

        float startX = (float)Screen.width / (float)Screen.height;
        Vector3 ViewportPos = Camera.main.ScreenToViewportPoint(mousepos);

        return new Vector3((ViewportPos.x - 0.5f) * panelWidth * startX, (ViewportPos.y - 0.5f) * panelWidth, 0);

    }
    /// <summary>
    /// 世界空间转UI空间
    /// </summary>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public static Vector3 WorldToUIposition(Vector3 worldPos)
    {
        // Same mapping as MouseToUIposition, starting from a world position projected by
        // Camera.main.
        float panelWidth = 720f;//panel宽度

        float startX = (float)Screen.width / (float)Screen.height;
        Vector3 ViewportPos = Camera.main.WorldToViewportPoint(worldPos);
        return new Vector3((ViewportPos.x - 0.5f) * panelWidth * startX, (ViewportPos.y - 0.5f) * panelWidth, 0);
    }
    /// <summary>
    /// Picks an entry by weight among those whose sceneIndex matches and returns its index in
    /// enemylist. When weather data is given, each SpawnEffect row is read as an enemy id and a
    /// percentage. The first row matching an entry scales its bornRate before the draw, so bornRate
    /// 40 with 150 becomes 60.
    /// </summary>
    public static int CreateEnemyRandomIndex(int sceneIndex,List<PLPExplorEnemyPointEntity> enemylist,PLPWeatherData weatherdata)
    {
        if (enemylist.Count < 1)
            return -1;
        
        List<PLPExplorEnemyPointEntity> newenemylist = new  List<PLPExplorEnemyPointEntity>();

        // The copy keeps enemylist's order, so i indexes both lists to the same entry.
        newenemylist.AddRange(enemylist);

        //混入天气
        if (weatherdata != null)
        {
            List<List<int>> effectlist = new List<List<int>>();

            effectlist.AddRange(weatherdata.SpawnEffect);

            for (int i = 0; i < newenemylist.Count; i++)
            {
                if (enemylist[i].sceneIndex != sceneIndex)
                    continue;

                for (int j = 0; j < effectlist.Count; j++)
                {



                    if (newenemylist[i].enemyId == effectlist[j][0])
                    {
                        newenemylist[i] = new PLPExplorEnemyPointEntity { sceneIndex = enemylist[i].sceneIndex, enemyId = enemylist[i].enemyId, babyRate = enemylist[i].babyRate, bornRate = enemylist[i].bornRate * (effectlist[j][1] / 100.0f) };
                        break;
                    }
                }
            }
        }
       

        int index = 0;
        float totalachance = 0;

        for (int i = 0; i < newenemylist.Count;i++ )
        {
            if (enemylist[i].sceneIndex != sceneIndex)
                continue;

            totalachance += newenemylist[i].bornRate;
        }
        // The draw is an integer from 0 up to the total rounded up, exclusive, so it always falls
        // below the total. With matching weights 30 and 70 the running totals are 30 and 100, so
        // draws 0–29 pick the first and 30–99 the second.
        int ran = Random.Range(0, Mathf.CeilToInt(totalachance));

        totalachance = 0;
        for (int i = 0; i < newenemylist.Count; i++)
        {
            if (enemylist[i].sceneIndex != sceneIndex)
                continue;

            totalachance += newenemylist[i].bornRate;
            if (ran < totalachance)
            {
                return i;
            }
        }

        // Reached when no entry matches the scene; the result is then 0 whatever that entry's
        // sceneIndex is.
        return index;
    }

    /// <summary>
    /// The same weighted draw without weather scaling; an empty list returns -1.
    /// </summary>
    public static int CreateEnemyRandomIndex(int sceneIndex, List<PLPExplorEnemyPointEntity> enemylist)
    {
        if (enemylist.Count < 1)
            return -1;

        int index = 0;
        float totalachance = 0;

        for (int i = 0; i < enemylist.Count; i++)
        {
            if (enemylist[i].sceneIndex != sceneIndex)
                continue;

            totalachance += enemylist[i].bornRate;
        }
        int ran = Random.Range(0, Mathf.CeilToInt(totalachance));

        totalachance = 0;
        for (int i = 0; i < enemylist.Count; i++)
        {
            if (enemylist[i].sceneIndex != sceneIndex)
                continue;

            totalachance += enemylist[i].bornRate;
            if (ran < totalachance)
            {
                return i;
            }
        }

        return index;
    }
    public static bool TimeCondition(System.DateTime now,System.DateTime timin,System.DateTime timax)
    {

        // True only when now lies strictly between the bounds, so the endpoints do not count. When
        // timin's year is 9999, both bounds move onto now's date with their own time of day,
        // turning the check into a same-day time window. Every other year, 9998 included, compares
        // the full dates as given.
        switch (timin.Year)
        {
            case 9999://随时
                timin = new System.DateTime(now.Year, now.Month, now.Day, timin.Hour, timin.Minute, timin.Second);
                timax = new System.DateTime(now.Year, now.Month, now.Day, timax.Hour, timax.Minute, timax.Second);
                break;
            case 9998://每天
                break;
            default:
                break;
        }
        if (now > timin && now < timax)
        {
            return true;
        }
        return false;
    }
    public static bool IsAddMovSpeedByWeather(int nature, PLPWeatherData weatherdata)
    {
        // True only for one weather id combined with natures 1, 3 or 5; null weather data gives
        // false.
        if (weatherdata == null)
            return false;
        if (weatherdata.Id != 36000003)
            return false;

        if (nature == 1 || nature == 3 || nature == 5)
        {
            return true;
        }
        return false;


    }
    /// <summary>
    /// 裁剪地面水
    /// </summary>
    public static void FieldWaterCull()
    {

        // Collects every active ExplorFrag_water in the loaded scenes and returns early when there
        // are none.
        ExplorFrag_water[] fws = Object.FindObjectsOfType<ExplorFrag_water>();

        if (fws.Length < 1)
            return;
    }
    /// <summary>
    /// 将指定UI附在画布下
    /// </summary>
    /// <param name="uiobj"></param>
    public static void AttachToCanva(GameObject uiobj)
    {
        // Uses the first Canvas FindObjectOfType returns and does nothing when none exists.
        // SetParent keeps the world position by default, so local position and scale are reset
        // afterwards to put the object at the parent's origin at unit scale.
        Canvas c = Object.FindObjectOfType<Canvas>();
        if (c != null)
        {
            uiobj.transform.SetParent(c.transform);
            uiobj.transform.localPosition = Vector3.zero;
            uiobj.transform.localScale = Vector3.one;
        }

    }
    public static void AttachToUIRoot(GameObject uiobj,GameObject uiroot)
    {
        // Same reset as AttachToCanva with an explicit parent; a null uiroot leaves the object as
        // it was.
        if (uiroot != null)
        {
            uiobj.transform.SetParent(uiroot.transform);
            uiobj.transform.localPosition = Vector3.zero;
            uiobj.transform.localScale = Vector3.one;
        }

    }
    /// <summary>
    /// UGUI 文字自动换行
    /// 调用方法 AutoMutilLine(文本,一行字符)
    /// </summary>
    /// <param name="str1"></param>
    /// <returns></returns>
    public static string AutoMutilLine(string str1, int length)
    {
        // Counts only characters outside <...> rich-text tags, so markup does not use up line
        // length. When the count reaches length, a newline is inserted before the current
        // character and counting restarts.
        string str = str1;
        int fontLengh = 0;
        bool needLoop = false;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].ToString() == "<")
            {
                needLoop = true;
            }
            if (needLoop)
            {
                if (str[i].ToString() == ">")
                {
                    needLoop = false;
                }
            }
            else
            {
                fontLengh += 1;
                if (fontLengh >= length) //设置多少个字一行
                {
                    fontLengh = 0;
                    str = str.Insert(i, "\n");
                    i = i + 1;
                }
            }
        }
        return str;
    }
       

}
