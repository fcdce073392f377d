/*
 * Exercises three loaders under frame-driven play. TurnAssetLoader fetches bundles from a local
 * HTTP server, ImagePool hands back a picture returned by UnLoad, and WebImageLoader sizes a
 * downloaded PNG. Serve starts an HttpListener whose background thread answers each request
 * through a supplied function, and Url reads back its one prefix. RunFramesUntil pumps engine
 * frames until the asynchronous work reports done, or fails the test after ten seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using AssetManager;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class ImageLoadingTests
    {
        [Fact]
        public void TurnAssetLoaderLoadsOneBundleAfterAnotherGoesOnAfterAFailureAndCompletesAfterTheLast()
        {
            List<BundlData> list = new List<BundlData>();
            List<string> requests = new List<string>();
            using (HttpListener server = Serve(path =>
            {
                // Each request notes how many bundles of the list had loaded when it came.
                requests.Add(path + ":" + list.FindAll(data => data.IsLoad()).Count);
                // A null answer makes Serve reply 404, so the middle bundle fails to load; the
                // others get an empty zip archive as their body.
                return path == "/missing" ? null : EmptyBundle();
            }))
            {
                foreach (string name in new[] { "a", "missing", "b" })
                {
                    list.Add(new BundlData { Path = Url(server) + name, Version = 1 });
                }
                int completions = 0;
                new TurnAssetLoader().Load(list, () => completions++, null);
                RunFramesUntil(() => completions > 0);

                // Trace: /a arrives with none loaded, /missing after a has loaded, and /b still
                // sees one because missing never loads. Each request therefore waits for the
                // previous one, and the failure does not stop the rest of the list.
                Assert.Equal(new[] { "/a:0", "/missing:1", "/b:1" }, requests);
                Assert.True(list[0].IsLoad());
                Assert.False(list[1].IsLoad());
                Assert.True(list[2].IsLoad());
                Assert.Equal(1, completions);
            }
        }

        [Fact]
        public void TurnAssetLoaderCompletesAnEmptyListAtOnce()
        {
            bool complete = false;
            new TurnAssetLoader().Load(new List<BundlData>(), () => complete = true, null);
            // No frame is run, so the completion callback must fire during Load itself when the
            // list is empty.
            Assert.True(complete);
        }

        [Fact]
        public void APictureGivenBackToThePoolIsTakenByTheNextLoadOfItsTextureOtherSpritesStay()
        {
            ImagePool.Init();
            GameObject first = new GameObject("First");
            ImageResourcesLoader.Load(new ImageResourcesLoaderData { Parent = first, Path = "Images/Npc/Face3" });
            GameObject image = first.transform.GetChild(0).gameObject;
            // A sprite of the view itself is no picture of the pool's.
            new GameObject("Frame").AddComponent<tk2dSprite>().transform.parent = first.transform;
            // UnLoad is expected to detach only the pooled picture, which leaves the Frame sprite
            // as First's only child.
            ImagePool.UnLoad(first);
            Assert.Equal("Frame", first.transform.GetChild(0).name);
            Assert.Equal(1, first.transform.childCount);

            GameObject second = new GameObject("Second");
            // With the trailing true the same GameObject comes back from the pool, renamed to
            // Face3; FlipX is expected to mirror its scale on x.
            ImageResourcesLoader.Load(new ImageResourcesLoaderData { Parent = second, Path = "Images/Npc/Face3", Name = "Face3", FlipX = true }, true);
            Assert.Same(image, second.transform.GetChild(0).gameObject);
            Assert.Equal("Face3", image.name);
            Assert.Equal(new Vector3(-1, 1, 1), image.GetComponent<tk2dSprite>().scale);
        }

        [Fact]
        public void WebImageLoaderShowsADownloadedPictureAtItsSizeAndCallsOnLoadOnlyForIt()
        {
            GOManager.Init();
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
            WebImageLoader.Init();
            // A PNG header is enough for the size: 40 x 30.
            byte[] png = new byte[24];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
            // In a PNG the IHDR width and height are big-endian integers at bytes 16–19 and 20–23,
            // so setting the low bytes 19 and 23 gives 40 and 30.
            png[19] = 40;
            png[23] = 30;
            using (HttpListener server = Serve(path => path == "/photo.png" ? png : null))
            {
                GameObject photo = new GameObject("Photo");
                GameObject missing = new GameObject("Missing");
                int loads = 0;
                // The missing picture's callback adds 10, so any call of it would push the final
                // count past 1.
                WebImageLoader.Load(missing, Url(server) + "none.png", WebImageLoader.AnchorType.TopLeft, () => loads += 10);
                WebImageLoader.Load(photo, Url(server) + "photo.png", WebImageLoader.AnchorType.Center, () => loads++);
                RunFramesUntil(() => loads > 0);
                // Extra frames give a late callback for the missing URL a chance to fire before
                // the asserts.
                for (int i = 0; i < 10; i++)
                {
                    PlayerLoop.RunFrame();
                }

                Assert.Equal(1, loads);
                Assert.Equal(0, missing.transform.childCount);
                tk2dSprite sprite = photo.transform.GetChild(0).GetComponent<tk2dSprite>();
                // Index 1 of untrimmedBoundsData is compared with the size from the PNG header.
                Assert.Equal(new Vector3(40, 30, 0), sprite.CurrentSprite.untrimmedBoundsData[1]);
            }
        }

        /// <summary>
        /// Sleeps a millisecond between frames so the server thread and downloads can progress. The
        /// final assert turns a timeout into a test failure instead of a hang.
        /// </summary>
        private static void RunFramesUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                PlayerLoop.RunFrame();
                Thread.Sleep(1);
            }
            Assert.True(done());
        }

        private static byte[] EmptyBundle()
        {
            MemoryStream bytes = new MemoryStream();
            // Disposing an archive made with leaveOpen true writes an empty zip into the stream
            // and leaves the stream readable for ToArray.
            new ZipArchive(bytes, ZipArchiveMode.Create, true).Dispose();
            return bytes.ToArray();
        }

        private static string Url(HttpListener server)
        {
            // Returns the first prefix; Serve adds exactly one.
            foreach (string prefix in server.Prefixes)
            {
                return prefix;
            }
            return null;
        }

        // A loopback server on a free port answering each path with the bytes given, or 404 for null.
        private static HttpListener Serve(Func<string, byte[]> answer)
        {
            // Binding port 0 lets the system pick a free port, which is read and released for the
            // HttpListener to use.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            new Thread(() =>
            {
                // Once the server is stopped or disposed, IsListening turns false and a blocked
                // GetContext throws; the catches below swallow that so the thread can leave the
                // loop.
                while (server.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = server.GetContext();
                        byte[] data = answer(context.Request.Url.AbsolutePath);
                        // A null answer becomes a 404 with an empty body.
                        context.Response.StatusCode = data == null ? 404 : 200;
                        context.Response.OutputStream.Write(data ?? new byte[0], 0, data == null ? 0 : data.Length);
                        context.Response.Close();
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
            return server;
        }
    }
}
