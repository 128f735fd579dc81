// Stand-in for the player device's status page (http://127.0.0.1/cgi-bin/do?cmd=status): answers what the player stand-in was last given.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class DeviceStatusPage
    {
        private static HttpListener _listener;

        /// <summary>Listens on 127.0.0.1:80, once for the process.</summary>
        public static void Start()
        {
            if (_listener != null)
            {
                return;
            }
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:80/cgi-bin/");
            try
            {
                _listener.Start();
            }
            catch (Exception ex)
            {
                Debug.LogError("The device's status page cannot listen on port 80: " + ex.Message);
                return;
            }
            var thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        private static void Listen()
        {
            while (_listener.IsListening)
            {
                var context = _listener.GetContext();
                bool status = context.Request.Url.AbsolutePath == "/cgi-bin/do" && context.Request.QueryString["cmd"] == "status";
                byte[] body = Encoding.UTF8.GetBytes(status ? Status() : string.Empty);
                context.Response.StatusCode = status ? 200 : 404;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The file of the player stand-in's last start (the last line of its mpv.log, after the options), or idle.
        /// </summary>
        private static string Status()
        {
            string log = Path.Combine(Environment.GetEnvironmentVariable("VALVATRO_DATA") ?? Path.Combine(Application.streamingAssetsPath, "Windows/Mpv"), "mpv.log");
            string last = File.Exists(log) ? File.ReadLines(log).LastOrDefault(k => k.Trim().Length > 0) : null;
            var state = new XElement("status", new XElement("state", last == null ? "idle" : "playing"));
            if (last != null)
            {
                state.Add(new XElement("file", string.Join(" ", last.Split(' ').SkipWhile(k => k.StartsWith("--")))));
            }
            return state.ToString();
        }
    }
}
