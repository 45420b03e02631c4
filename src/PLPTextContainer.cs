/*
 * Supplies fixed player-facing text. GetResult turns numeric result codes into messages, GetText
 * looks up dialog and label strings by an eight-digit id, and three small formatters put a number
 * into a sentence. Both lookups fall back to "No text" for an unknown key.
 */
using UnityEngine;

using System.Collections.Generic;
public class PLPTextContainer : MonoBehaviour {

    static Dictionary<string, int> pl;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public static string GetResult(int reslut)
    {
        // Code 1 gives the request-success message and 0 the request-failure one. Codes from 10001
        // up give specific failure reasons such as too few coins or gems. 10008 has no case and
        // gets "No text".
        switch(reslut)
        {
            case 1:
                return "请求数据成功";
            case 0:
                return "请求数据失败";
            case 10001:
                return "金币不足";
            case 10002:
                return "宝石不足";
            case 10003:
                return "超出复活次数";
            case 10004:
                return "卡片合成主卡等级不足";
            case 10005:
                return "卡片合成副卡星级不一致";
            case 10006:
                return "远征商店无此物品";
            case 10007:
                return "远征商店商品售罄";
            case 10009:
                return "远征币不足";
        }

        return "No text";
    }
    public static string GetText(string msgId)
    {
        // Ids are compared as exact strings, so "1" does not match "00000001"; several messages
        // contain "\n" to split into two lines.
        switch (msgId)
        {
            case "00000001":
                return "网络连接中...";
            case "00000201":
                return "卸下该宠物后，没有可用队伍";
            case "00000202":
                return "确定丢弃？";
            case "00000203":
                return "无法使用，请在孵化场进行孵化";
            case "00000204":
                return "确定出售";
            case "00000205":
                return "当前地块已被占用，无法使用";
            case "00000206":
                return "无法在当前场景使用";
            case "00000207":
                return "请去宠物牧场喂养";
            case "00000208":
                return "背包空间不足，无法领取";
            case "00001001":
                return "队伍";
            case "00002001":
                return "逃跑将扣除1点探险值\n是否继续？";
            case "00002002":
                return "背包已满，无法抓捕！\n请清理背包";
            case "00002010":
                return "获得了";
            case "00002011":
                return "经验";
            case "00002012":
                return "你的宠物升级到了";
            case "00002013":
                return "等级";
            case "00003001":
                return "是否要离开迷宫?";
            case "00003002":
                return "获得经验";
            case "00003003":
                return "获得金币";
            case "00003004":
                return "探险值为0\n返回大地图";
            case "00003005":
                return "恭喜你打败了迷宫最深处的Boss!\n是否马上返回?";
            case "00004001":
                return "你的补给品不足，\n是否进入?";
            case "00004301":
                return "宠物等级";
            case "00004302":
                return "技能等级满足条件";
            case "00004303":
                return "技能等级未达到";
            case "00004304":
                return "请选择主要进化道具";
            case "00004305":
                return "请选择辅助进化道具";

        }

        return "No text";
    }
    public static string GetPointDec(int pointParm)
    {
        // Each formatter places the number inside a fixed sentence: GetPointDec(30) yields text
        // ending in "30秒".
        return "恢复时间缩短" + pointParm+"秒";
    }
    public static string GetHospitalHpDec(int pointParm)
    {
        return "缩短" + pointParm + "秒";
    }
    public static string GetHospitalExpDec(int pointParm)
    {
        return "增加" + pointParm + "经验";
    }
}
