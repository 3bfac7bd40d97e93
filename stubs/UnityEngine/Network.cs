// Plain stand-in for Unity 4's networking, on a small real TCP transport: each RPC goes to the
// peer as one line, "object name TAB method TAB arguments...", and a frame runs it there.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
    public enum RPCMode { OthersBuffered }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }

    public class NetworkView : Behaviour
    {
        /// <summary>Sends the call to the peers; OthersBuffered also keeps it for a peer that
        /// joins later.</summary>
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Network.Send(string.Join("\t", new object[] { gameObject.name, name }.Concat(args)));
        }
    }

    public static class Network
    {
        static readonly List<StreamWriter> peers = new List<StreamWriter>();
        static readonly List<string> buffered = new List<string>();
        static readonly ConcurrentQueue<string> inbox = new ConcurrentQueue<string>();

        /// <summary>Listens on the port for that many peers; there is no NAT to punch through on
        /// a plain socket.</summary>
        public static void InitializeServer(int connections, int listenPort, bool useNat)
        {
            TcpListener listener = TcpListener.Create(listenPort);
            try { listener.Start(); }
            catch (SocketException e) { Debug.Log("Failed to initialize network interface: " + e.Message); return; }
            inbox.Enqueue("\tOnServerInitialized");
            new Thread(() =>
            {
                for (int i = 0; i < connections; i++) Join(listener.AcceptTcpClient());
                listener.Stop();
            }) { IsBackground = true }.Start();
        }

        public static void Connect(string IP, int remotePort)
        {
            TcpClient client = new TcpClient();
            try { client.Connect(IP, remotePort); }
            catch (SocketException e) { Debug.Log("Failed to connect: " + e.Message); return; }
            Join(client);
            inbox.Enqueue("\tOnConnectedToServer");
        }

        /// <summary>Instantiates on this side only: nothing is replicated.</summary>
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            return Object.Instantiate(prefab, position, rotation);
        }

        static void Join(TcpClient client)
        {
            StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            lock (peers)
            {
                foreach (string line in buffered) writer.WriteLine(line);
                peers.Add(writer);
            }
            new Thread(() =>
            {
                StreamReader reader = new StreamReader(client.GetStream());
                try { for (string line; (line = reader.ReadLine()) != null;) inbox.Enqueue(line); }
                catch (IOException) { }
            }) { IsBackground = true }.Start();
        }

        internal static void Send(string line)
        {
            lock (peers)
            {
                buffered.Add(line);
                foreach (StreamWriter peer in peers.ToArray())
                    try { peer.WriteLine(line); }
                    catch (IOException) { peers.Remove(peer); }
            }
        }

        /// <summary>Runs what has come in: an RPC on the object of its name, or a message to
        /// every script of the scene.</summary>
        internal static void Poll()
        {
            while (inbox.TryDequeue(out string line))
            {
                string[] fields = line.Split('\t');
                GameObject target = GameObject.Find(fields[0]);
                if (fields[0] == "")
                    foreach (GameObject o in Engine.objects.Where(o => o.activeSelf).ToArray())
                        Engine.Safely(() => o.SendMessage(fields[1], null, SendMessageOptions.DontRequireReceiver));
                else if (target != null)
                    Engine.Safely(() => target.Call(fields[1], fields.Skip(2).ToArray<object>(), true));
            }
        }
    }
}
