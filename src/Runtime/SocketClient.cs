using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// TCP client of one service. A frame is a 4-byte big-endian length of the rest, a 2-byte
/// big-endian opcode and the protobuf body. A thread connects and reads; what it gets is queued
/// and handled on the frame loop by Update: frames go to CommandDispatcher.
/// </summary>
public class SocketClient
{
    public Action OnConnected;
    public Action OnDisconnected;

    readonly TcpClient client = new TcpClient();
    readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();
    volatile NetworkStream stream;
    volatile bool closed;

    public SocketClient(string host, int port)
    {
        new Thread(() => Run(host, port)) { IsBackground = true }.Start();
    }

    void Run(string host, int port)
    {
        try
        {
            client.Connect(host, port);
            stream = client.GetStream();
            received.Enqueue(() => { if (OnConnected != null) OnConnected(); });
            byte[] head = new byte[4];
            while (true)
            {
                ReadFully(head);
                byte[] frame = new byte[head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]];
                ReadFully(frame);
                int opcode = (short)(frame[0] << 8 | frame[1]);
                byte[] body = new byte[frame.Length - 2];
                Buffer.BlockCopy(frame, 2, body, 0, body.Length);
                received.Enqueue(() => CommandDispatcher.Dispatch(opcode, body));
            }
        }
        catch (Exception ex)
        {
            received.Enqueue(() =>
            {
                Debug.Log("socket " + host + ":" + port + " closed: " + ex.Message);
                if (OnDisconnected != null) OnDisconnected();
            });
        }
    }

    void ReadFully(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
                throw new SocketException((int)SocketError.ConnectionReset);
            read += n;
        }
    }

    /// <summary>
    /// Handles what the thread queued, until the client is closed.
    /// </summary>
    public void Update()
    {
        Action a;
        while (!closed && received.TryDequeue(out a))
        {
            a();
        }
    }

    public void SendOpcodeData(int opcode, byte[] data)
    {
        int n = data == null ? 0 : data.Length;
        byte[] frame = new byte[6 + n];
        int length = n + 2;
        frame[0] = (byte)(length >> 24);
        frame[1] = (byte)(length >> 16);
        frame[2] = (byte)(length >> 8);
        frame[3] = (byte)length;
        frame[4] = (byte)(opcode >> 8);
        frame[5] = (byte)opcode;
        if (n > 0)
            Buffer.BlockCopy(data, 0, frame, 6, n);
        try
        {
            lock (client)
            {
                stream.Write(frame, 0, frame.Length);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("send " + opcode + " failed: " + ex.Message);
        }
    }

    /// <summary>
    /// A GM text command: opcode 0 with the UTF-8 text.
    /// </summary>
    public void Send(string text)
    {
        SendOpcodeData(0, Encoding.UTF8.GetBytes(text));
    }

    public void SendUnMarshal(string text)
    {
        Send(text);
    }

    /// <summary>
    /// Closes without calling OnDisconnected; what is still queued is dropped.
    /// </summary>
    public void Close(string reason)
    {
        closed = true;
        if (!string.IsNullOrEmpty(reason))
            Debug.Log("socket closed: " + reason);
        client.Close();
    }
}
