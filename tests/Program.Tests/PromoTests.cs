using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class PromoTests
    {
        /// <summary>
        /// The More games list as StateMachineData starts it on the shipped config, from the promo server's
        /// replacement (stubs/promo) reached at the code's address through the http_proxy setting. The game's
        /// own title and an entry without a link are left out; Example Game B has only a .png, so its image
        /// comes through the .png fallback; every image is decoded and cached in the persistent data folder.
        /// </summary>
        [Fact]
        public void MoreGamesListLoadsFromThePromoServerAndCachesItsImages()
        {
            string persistent = TestPaths.FreshPersistentData();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() => Serve(listener, Path.Combine(TestPaths.Root, "stubs", "promo")));
            // Read when the web client makes its first request in this process.
            Environment.SetEnvironmentVariable("http_proxy", "http://" + listener.LocalEndpoint);
            try
            {
                PromoService.Create(ShippedGame.Config());
                for (int frame = 0; frame < 1000 && !PromoService.Instance.IsReady; frame++)
                {
                    PlayerLoop.RunFrames(1);
                    Thread.Sleep(10);
                }

                Assert.True(PromoService.Instance.IsReady);
                PromoService.GameDefinition[] games = PromoService.Instance.GameDefinitions;
                Assert.Equal(new[] { "Example Game A", "Example Game B" }, games.Select(g => g.Name));
                Assert.All(games, g => Assert.Equal(4, g.LoadedTexture.width));
                Assert.All(games, g => Assert.True(File.Exists(Path.Combine(persistent, ".promocache", g.GetMd5Hash()))));
            }
            finally
            {
                PlayerLoop.End();
                listener.Stop();
            }
        }

        // Answers each request, sent in proxy form (the whole address), with the file its path names in the folder, or 404.
        private static void Serve(TcpListener listener, string folder)
        {
            while (true)
            {
                using TcpClient client = listener.AcceptTcpClient();
                using NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream);
                string file = folder + new Uri(reader.ReadLine().Split(' ')[1]).AbsolutePath;
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                stream.Write(Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n", File.Exists(file) ? "200 OK" : "404 Not Found", body.Length)));
                stream.Write(body);
            }
        }
    }
}
