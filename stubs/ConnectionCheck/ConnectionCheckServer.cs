// Stand-in for the web host that the store's connection check asks (www.google.com), which can't be had here: a
// server on 127.0.0.1 that answers every request with an empty page; WWW.HostMap points the host at it.
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace ConnectionCheckStandIn
{
    public static class ConnectionCheckServer
    {
        const string Host = "www.google.com";

        public static void Start()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            new Thread(() => { while (true) server.GetContext().Response.Close(); }) { IsBackground = true }.Start();
            WWW.HostMap[Host] = url;
        }
    }
}
