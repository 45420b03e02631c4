/*
 * Builds one button per stage by cloning a hidden template, and colours a stage green once
 * ClearStage has recorded its name in a static list that all instances share.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelBattle_SelectStage : MonoBehaviour
{
    public GameObject butins;
    public List<string> levelNameList = new List<string>();
    public List<string> levelNameListCN = new List<string>();

    public static List<string> levelNameComplete = new List<string>();

    void Start()
    {
        butins.SetActive(false);

        for (int i = 0; i < levelNameList.Count; i++)
        {
            GameObject temp = Instantiate(butins);
            temp.transform.parent = butins.transform.parent;
            temp.transform.localScale = Vector3.one;
            temp.SetActive(true);

            Text text = temp.transform.FindChild("Text").GetComponent<Text>();
            // Stages past the end of levelNameListCN reuse its last label, e.g. four stages with
            // three labels give the fourth stage the third label.
            text.text = levelNameListCN[Mathf.Min(i, levelNameListCN.Count - 1)];

            if (levelNameComplete.Contains(levelNameList[i]))
                text.color = Color.green;
        }
    }

    public static void ClearStage(string levelname)
    {
        if (!levelNameComplete.Contains(levelname))
            levelNameComplete.Add(levelname);
    }
}
