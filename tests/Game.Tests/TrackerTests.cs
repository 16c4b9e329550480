/*
 * Checks CysatoMessage's reports against a local TrackerServer reached through http_proxy. Online
 * points the proxy at the server's port and puts the old value back on Dispose. Its Reports keep
 * only the part of each accepted URL from "/ver/" on. Reports that cannot be sent are kept in
 * PlayerPrefs under saveStr, joined by '|'. They are sent, in order, ahead of the next report once
 * the network is back, and only a reply with status "1" removes one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tracker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TrackerTests
    {
        /// <summary>The tracker stand-in on a free loopback port, reached through http_proxy until disposed.</summary>
        private sealed class Online : IDisposable
        {
            private readonly string proxy = Environment.GetEnvironmentVariable("http_proxy");
            /// <summary>
            /// Port 0 lets the system pick a free port, which server.Port then gives.
            /// </summary>
            public readonly TrackerServer server = new TrackerServer(0);

            public Online()
            {
                Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
            }

            /// <summary>The end of each accepted report: ver and condition.</summary>
            public string[] Reports
            {
                // The list is read under a lock on itself, and each entry is cut at "/ver/".
                get { lock (server.Reports) return server.Reports.Select(r => r.Substring(r.IndexOf("/ver/"))).ToArray(); }
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("http_proxy", proxy);
                server.Stop();
            }
        }

        [Fact]
        public void FirstStartSendsTheLaunchAndTheRegistration()
        {
            using (Online stopped = new Online())
            {
                // With the tracker down the registration is queued for the next start.
                stopped.server.Stop();
                // The tracker is already stopped, so the first start keeps the GetDianxinParm
                // registration as the only queued report.
                Play.Start("Welcome");
                Play.Run("wait 8");
                Assert.Equal(CysatoMessage.GetDianxinParm(), PlayerPrefs.GetString(CysatoMessage.saveStr));
            }
            using (Online tracker = new Online())
            {
                Player.LoadScene("Welcome");
                Play.Run("wait 8");
                Assert.Equal("MainMenu", Application.loadedLevelName);
                // On the next start the queued registration goes out as condition 1, after the
                // launch report (condition 2). Both first-start and sent markers are set and the
                // queue is cleared.
                Assert.Equal(new[] { "/ver/2.0/condition/1", "/ver/2.0/condition/2" }, tracker.Reports);
                Assert.True(PlayerPrefs.HasKey(CysatoMessage.firstSaveStr));
                Assert.True(PlayerPrefs.HasKey(CysatoMessage.hasSendMessage));
                Assert.False(PlayerPrefs.HasKey(CysatoMessage.saveStr));
            }
        }

        [Fact]
        public void WaveReportsMadeOfflineAreSentLaterInOrder()
        {
            using (Online tracker = new Online())
            {
                Play.Start("MainMenu");
                MainMenu owner = Play.Find<MainMenu>();
                Application.internetReachability = NetworkReachability.NotReachable;
                owner.StartCoroutine(CysatoMessage.SendMessageToCysato(3));
                owner.StartCoroutine(CysatoMessage.SendMessageToCysato(5));
                Player.Step(2);
                // Unreachable network: reports 3 and 5 are queued and nothing reaches the server.
                Assert.Empty(tracker.Reports);
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                owner.StartCoroutine(CysatoMessage.SendMessageToCysato(7));
                Player.Step(4);
                // Once reachable, the new report 7 sends the queued 3 and 5 first, then itself.
                Assert.Equal(new[] { "/ver/2.0_ep3/condition/2", "/ver/2.0_ep5/condition/2", "/ver/2.0_ep7/condition/2" }, tracker.Reports);
                Assert.False(PlayerPrefs.HasKey(CysatoMessage.saveStr));

                // A report the tracker refuses is sent once and stays queued with the new one.
                PlayerPrefs.SetString(CysatoMessage.saveStr, "refused");
                owner.StartCoroutine(CysatoMessage.SendMessageToCysato(9));
                Player.Step(4);
                // The tracker answers "refused" with status "0" exactly once, and the entry stays
                // at the head of the queue with report 9 after it.
                Assert.Single(Player.log, l => l.Contains("{\"status\":\"0\"}"));
                Assert.StartsWith("refused|", PlayerPrefs.GetString(CysatoMessage.saveStr));
            }
        }

        [Fact]
        public void OnlyStatusOneClearsAReportAndShortRepliesAreIgnored()
        {
            Play.Start("MainMenu");
            List<string> queue = new List<string> { "a", "b" };
            PlayerPrefs.SetString(CysatoMessage.saveStr, "a|b");
            // Each reply is given both with and without a queue entry, to cover both CheckResult
            // overloads.
            CysatoMessage.CheckResult("{\"status\":\"0\"}");
            CysatoMessage.CheckResult("{\"status\":\"0\"}", "a", ref queue);
            CysatoMessage.CheckResult("{}");
            CysatoMessage.CheckResult("{}", "a", ref queue);
            Assert.Equal(new[] { "a", "b" }, queue);
            Assert.Equal("a|b", PlayerPrefs.GetString(CysatoMessage.saveStr));
            Assert.False(PlayerPrefs.HasKey(CysatoMessage.hasSendMessage));
            // Neither status "0" nor the too-short "{}" removes anything or sets the sent marker,
            // and "{}" is logged as a length error.
            Assert.True(Play.Logged("result length error"));
        }
    }
}
