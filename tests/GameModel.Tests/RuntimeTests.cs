/*
 * Runs GameApplication inside the test process rather than as a Player process. One test acts as
 * the server on a loopback TcpListener: it sends a framed Login and decodes the client's framed
 * reply. The other runs a few frames and checks that the UI canvas and the login panel were built.
 * Both reset PlayerLoop first.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Proto.GameModel;
using UnityEngine;
using Xunit;

namespace GameModel.Tests
{
    public class RuntimeTests
    {
        /// <summary>
        /// The frame is a 4-byte big-endian length that covers the opcode and the body, then a
        /// 2-byte big-endian opcode, then the body. A 10-byte body gives a length of 12.
        /// </summary>
        static byte[] Frame(short opcode, ProtoObject po)
        {
            var body = new MemoryStream();
            po.WriteTo(body);
            int length = (int)body.Length + 2;
            var frame = new MemoryStream();
            frame.Write(new[] { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length, (byte)(opcode >> 8), (byte)opcode }, 0, 6);
            body.WriteTo(frame);
            return frame.ToArray();
        }

        /// <summary>
        /// Stream.Read can return fewer bytes than asked for, so the loop keeps reading until n
        /// bytes are in.
        /// </summary>
        static byte[] ReadExactly(Stream s, int n)
        {
            var b = new byte[n];
            for (int read = 0; read < n; )
                read += s.Read(b, read, n - read);
            return b;
        }

        [Fact]
        public async Task LoginFrameReachesCommandHandleLogin()
        {
            PlayerLoop.Reset();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var app = new GameObject("GameApplication").AddComponent<GameApplication>();
            app.enabled = false;
            bool connected = false;
            app.OnMainSocketConnected = () => connected = true;
            // The address the code names is not dialled; serverHost (127.0.0.1) is.
            app.TryConnect("203.0.113.12", ((IPEndPoint)listener.LocalEndpoint).Port);

            Task<byte[]> reply = Task.Run(() =>
            {
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    NetworkStream s = server.GetStream();
                    byte[] login = Frame((short)ClientMethod.Login, new LoginData { CharacterID = 42 });
                    s.Write(login, 0, login.Length);
                    byte[] head = ReadExactly(s, 4);
                    // The reply's length header is read first, then exactly that many bytes: the
                    // opcode followed by the body.
                    return ReadExactly(s, head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]);
                }
            });
            // Login with a character id selects that character: SelectCharacter{Id} goes back.
            for (int i = 0; i < 500 && !reply.IsCompleted; i++)
            {
                // The client's socket is pumped on the test thread, up to 500 × 10 ms, until the
                // fake server has its reply.
                app.MainSocketClient.Update();
                await Task.Delay(10);
            }
            listener.Stop();

            Assert.True(connected);
            Assert.True(reply.IsCompleted);
            byte[] frame = await reply;
            // The reply's first two bytes are the opcode, and the IDMessage body starts at offset
            // 2.
            Assert.Equal((short)ServiceMethod.SelectCharacter, (short)(frame[0] << 8 | frame[1]));
            var im = new IDMessage();
            im.ReadFrom(frame, 2, frame.Length - 2);
            Assert.Equal(42, im.Id);
        }

        [Fact]
        public void StartBuildsCanvasesAndLoadsLoginPanel()
        {
            PlayerLoop.Reset();
            new GameObject("GameApplication").AddComponent<GameApplication>();
            for (int i = 0; i < 5; i++)
                PlayerLoop.RunFrame(0.033f);

            Assert.NotNull(GameMain.UI2DRoot);
            Assert.Equal(RenderMode.ScreenSpaceOverlay, GameMain.UI2DRoot.renderMode);
            Transform panelRoot = GameMain.UI2DRoot.transform.Find("PanelRoot");
            Assert.Same(PanelManager.transform, panelRoot);
            Transform login = panelRoot.Find("LoginPanelRoot");
            Assert.NotNull(login);
            // One child under LoginPanelRoot means the login panel was loaded once.
            Assert.Equal(1, login.childCount);
        }
    }
}
