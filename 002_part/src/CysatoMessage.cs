using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Text;

public class CysatoMessage : MonoBehaviour
{
    /// <summary>
    /// Base address; each request appends a parameter path from GetDianxinParm directly to it, so
    /// it must end with a slash.
    /// </summary>
    private const string cysatoUrl = "http://push.tracker.example/api/android/register/";

    /// <summary>
    /// PlayerPrefs key for the pending-report queue, entries joined by '|'.
    /// </summary>
    public static string saveStr = "UsaCode";

    /// <summary>
    /// PlayerPrefs key written only when an activation reply has status "1"; while it is absent,
    /// CheckAndSendMessageToCysato retries on each call.
    /// </summary>
    public static string firstSaveStr = "IsSendMessage";

    /// <summary>
    /// PlayerPrefs key written only when a registration reply has status "1".
    /// </summary>
    public static string hasSendMessage = "hasSendMessage";

    /// <summary>
    /// At the first start: the launch report, then the registration until one is accepted.
    /// </summary>
    private IEnumerator Start()
    {
        yield return StartCoroutine(CheckAndSendMessageToCysato());
        // Registration is attempted even when the activation report failed or was skipped, and on
        // every launch until hasSendMessage is written.
        if (HasSendMessageToCysato())
            yield return StartCoroutine(SendMessageToCysato());
    }

    #region 生成参数

    //conditon 指定激活 注册
    public static string GetDianxinParm()
    {
        //渠道号
        string channel = "SampleChannel";
        //机型号
        string terminal = WWW.EscapeURL(SystemInfo.deviceModel);
        //ver
        string ver = "2.0";
        //游戏名
        string game = "WarTD";
        //地区
        string area = "usa";
        //condition激活1注册2
        string condition = "2";

        // With the default values this yields a path such as
        // channel/SampleChannel/area/usa/game/WarTD/terminal/<escaped model>/ver/2.0/condition/2;
        // escaping the model keeps it a single path segment.
        string parm = "channel/" + channel + "/area/" + area + "/game/" + game + "/terminal/" + terminal + "/ver/" + ver + "/condition/" + condition;
        return parm;
    }

    //extParm 展示的时候只有需要带第几波出局这个参数
    public static string GetDianxinParm(string con, string ep)
    {
        //渠道号
        string channel = "SampleChannel";
        //机型号
        string terminal = WWW.EscapeURL(SystemInfo.deviceModel);
        //ver
        string ver = "2.0_ep" + ep;
        //游戏名
        string game = "WarTD";
        //地区
        string area = "usa";
        //condition激活1注册2
        string condition = con;

        // Only ver differs from the other overloads: ep 3 gives ver/2.0_ep3.
        string parm = "channel/" + channel + "/area/" + area + "/game/" + game + "/terminal/" + terminal + "/ver/" + ver + "/condition/" + condition;
        return parm;
    }

    public static string GetDianxinParm(string con)
    {
        //渠道号
        string channel = "SampleChannel";
        //机型号
        string terminal = WWW.EscapeURL(SystemInfo.deviceModel);
        //ver
        string ver = "2.0";
        //游戏名
        string game = "WarTD";
        //地区
        string area = "usa";
        //condition激活1注册2
        string condition = con;

        string parm = "channel/" + channel + "/area/" + area + "/game/" + game + "/terminal/" + terminal + "/ver/" + ver + "/condition/" + condition;
        return parm;
    }
    #endregion

    #region 发送数据

    /// <summary>
    /// 检查并发送激活信息
    /// </summary>
    /// <returns></returns>
    public static IEnumerator CheckAndSendMessageToCysato()
    {
        //检测是否网络啊
        if (!PlayerPrefs.HasKey(firstSaveStr))
        {
            Debug.Log(Application.internetReachability.ToString());
            // Returning here leaves firstSaveStr unset, so the activation is retried on a later
            // call.
            if (Application.internetReachability == NetworkReachability.NotReachable) { yield break; }
            string parm = GetDianxinParm("1");
            string url = cysatoUrl + parm;
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
                yield break;
            }
            string rs = www.text;
            #region 处理结果
            Hashtable ht = new Hashtable();
            // A reply needs at least three characters, enclosing braces plus content, before the
            // outer characters are stripped below.
            if (rs == null || rs == string.Empty || rs.Length < 3)
            {
                Debug.Log(" result length error");
                yield break;
            }
            Debug.Log("服务器返回结果 ： " + rs);
            // Strips the outer braces: {"status":"1","msg":"ok"} becomes "status":"1","msg":"ok",
            // which splits on commas into "status":"1" and "msg":"ok".
            rs = rs.Substring(1, rs.Length - 2);
            string[] splitRs = rs.Split(',');
            foreach (var item in splitRs)
            {
                string[] result = item.Split(':');
                // A value that itself contains a colon splits into more than two pieces, so that
                // pair is skipped rather than misread.
                if (result.Length > 2)
                {
                    continue;
                }
                // Removes the surrounding quotes, so "status" becomes status and "1" becomes 1.
                string key = result[0].Substring(1, result[0].Length - 2);
                string value = result[1].Substring(1, result[1].Length - 2);
                ht.Add(key, value);
            }
            if (ht.Count > 0)
            {
                string result = ht["status"].ToString();
                if (result == "1")
                {
                    // Any status other than "1" leaves the key absent and the activation is sent
                    // again later.
                    PlayerPrefs.SetInt(firstSaveStr, 1);
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// 发送信息  带论次出局的
    /// </summary>
    /// <param name="ep"></param>
    /// <returns></returns>
    public static IEnumerator SendMessageToCysato(int ep)
    {
        string parm = GetDianxinParm("2", ep.ToString());
        List<string> sendMsgs = new List<string>();
        sendMsgs.Add(parm);
        #region 检查
        // The report is stored before the reachability check, so it survives an offline call and
        // is sent by a later one.
        if (!PlayerPrefs.HasKey(saveStr))
        {
            PlayerPrefs.SetString(saveStr, parm);
        }
        else
        {
            sendMsgs.Clear();
            // Appends without removing duplicates, unlike Enqueue, so the same report can be
            // queued and sent more than once.
            string lastStr = PlayerPrefs.GetString(saveStr) + "|" + parm;
            PlayerPrefs.SetString(saveStr, lastStr);
            string[] strs = lastStr.Split('|');
            foreach (var item in strs)
            {
                if (item != string.Empty)
                {
                    sendMsgs.Add(item);
                }
            }
        }
        if (Application.internetReachability == NetworkReachability.NotReachable) { yield break; }
        print(sendMsgs.Count);
        // Always sends the head of the queue; CheckResult reloads the list from PlayerPrefs only
        // on status "1", so any other reply ends the loop and the queue waits for a later call.
        while (sendMsgs.Count > 0)
        {
            string url = cysatoUrl + sendMsgs[0];
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
                yield break;
            }
            //返回的结果不对的话重新发送先
            string rs = www.text;
            int left = sendMsgs.Count;
            CheckResult(rs, sendMsgs[0], ref sendMsgs);
            // CheckResult shortens the list only on an accepted reply; an unchanged count means
            // rejection or an unreadable reply.
            if (sendMsgs.Count == left) { yield break; }
        }
        #endregion
    }

    /// <summary>
    /// 判断是否已经有发送注册信息
    /// </summary>
    /// <returns></returns>
    public static bool HasSendMessageToCysato()
    {
        // Returns true while no accepted registration is recorded, which is when Start sends one.
        return !PlayerPrefs.HasKey(hasSendMessage);
    }

    /// <summary>
    /// Saves parm once, behind the reports already queued, and returns those reports.
    /// </summary>
    private static string Enqueue(string parm)
    {
        // Drops empty entries and earlier copies of parm: stored a|b|a with parm a gives queued b
        // and saves b|a. A missing key reads as an empty string, which yields an empty queue.
        string queued = string.Join("|", Array.FindAll(PlayerPrefs.GetString(saveStr).Split('|'), item => item != parm && item != string.Empty));
        PlayerPrefs.SetString(saveStr, queued == string.Empty ? parm : queued + "|" + parm);
        return queued;
    }

    /// <summary>
    /// 发送激活或者注册信息
    /// </summary>
    /// <returns></returns>
    public static IEnumerator SendMessageToCysato()
    {
        Debug.Log("不带参数的发送信息");
        string parm = GetDianxinParm();
        // An accepted reply deletes the queue; the reports queued before this one are saved again.
        string queued = Enqueue(parm);
        // Only this report is sent; other queued entries wait for the int overload of
        // SendMessageToCysato, which sends every stored entry.
        string url = cysatoUrl + parm;
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            yield break;
        }
        string rs = www.text;
        CheckResult(rs);
        // The key is missing only when CheckResult deleted it on acceptance, so only then are the
        // earlier reports written back; otherwise the queue saved by Enqueue, including this
        // report, stays as it was.
        if (queued != string.Empty && !PlayerPrefs.HasKey(saveStr)) PlayerPrefs.SetString(saveStr, queued);
    }

    /// <summary>
    /// 发送信息  不带论次出局的
    /// </summary>
    /// <param name="parm"></param>
    /// <returns></returns>
    public static IEnumerator SendMessageToCysato(string parm)
    {
        Debug.Log("带参数的发送信息");
        // Unlike the int overload, this sends no other queued entries and makes no reachability
        // check first.
        string queued = Enqueue(parm);
        WWW www = new WWW(cysatoUrl + parm);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            yield break;
        }
        string rs = www.text;
        CheckResult(rs);
        if (queued != string.Empty && !PlayerPrefs.HasKey(saveStr)) PlayerPrefs.SetString(saveStr, queued);
    }
    #endregion

    #region 检查发送结果

    /// <summary>
    /// 检查发送结果  主要用于激活 注册 因为还没有本地是否发送了激活消息的判断
    /// </summary>
    /// <param name="rs"></param>
    public static void CheckResult(string rs)
    {
        Debug.Log("服务器返回结果 ： " + rs);
        #region 处理结果
        Hashtable ht = new Hashtable();
        if (rs == null || rs.Length < 3)
        {
            Debug.Log(" result length error");
            return;
        }
        rs = rs.Substring(1, rs.Length - 2);
        string[] splitRs = rs.Split(',');
        foreach (var item in splitRs)
        {
            string[] result = item.Split(':');
            if (result.Length > 2)
            {
                continue;
            }
            string key = result[0].Substring(1, result[0].Length - 2);
            string value = result[1].Substring(1, result[1].Length - 2);
            ht.Add(key, value);
        }
        if (ht.Count > 0)
        {
            string result = ht["status"].ToString();
            if (result == "1")
            {
                // Acceptance clears the whole queue, including entries from other overloads; the
                // string-sending overloads write those back afterwards.
                PlayerPrefs.SetInt(hasSendMessage, 1);
                PlayerPrefs.DeleteKey(saveStr);
            }
        }
        #endregion
    }

    /// <summary>
    /// 检查发送结果 主要用于展示
    /// </summary>
    /// <param name="rs"></param>
    public static void CheckResult(string rs, string fstr, ref List<string> sendMsgs)
    {
        // Used by the int overload's loop, which reads the list's count after each call to decide
        // whether to keep sending.
        Debug.Log("服务器返回结果 ： " + rs);
        #region 处理结果
        Hashtable ht = new Hashtable();
        if (rs == null || rs.Length < 3)
        {
            Debug.Log(" result length error");
            return;
        }
        rs = rs.Substring(1, rs.Length - 2);
        string[] splitRs = rs.Split(',');
        foreach (var item in splitRs)
        {
            string[] result = item.Split(':');
            if (result.Length > 2)
            {
                continue;
            }
            string key = result[0].Substring(1, result[0].Length - 2);
            string value = result[1].Substring(1, result[1].Length - 2);
            ht.Add(key, value);
        }

        if (ht.Count > 0)
        {
            string result = ht["status"].ToString();
            if (result == "1")
            {
                // List.Remove drops only the first match, so each duplicate entry needs its own
                // accepted reply.
                sendMsgs.Remove(fstr);

                string lastStr = string.Empty;
                for (int i = 0; i < sendMsgs.Count; i++)
                {
                    lastStr += sendMsgs[i];
                    if (i != sendMsgs.Count - 1)
                    {
                        lastStr += "|";
                    }
                }
                // Rewrites the stored queue from the list: a|b|c with fstr a saves b|c and reloads
                // the list as [b, c].
                PlayerPrefs.SetString(saveStr, lastStr);
                sendMsgs.Clear();
                string strs2 = PlayerPrefs.GetString(saveStr);
                // When the last entry is accepted the key is removed and the list stays empty,
                // ending the caller's loop.
                if (strs2 == string.Empty) { PlayerPrefs.DeleteKey(saveStr); }
                else
                {
                    string[] strs = strs2.Split('|');
                    foreach (var item in strs)
                    {
                        if (item != string.Empty)
                        {
                            sendMsgs.Add(item);
                        }
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
