/*
 * Each test starts its own FileServer over the DownloadServer folder and points GAME_DOWNLOAD_URL
 * at it. The test waits on the MultiDownloader with a RunUntil that sleeps briefly every frame,
 * then checks the landed files by MD5, the .temp leftovers and the Range headers the server
 * recorded. Dispose restores the variable and stops the server, so every test starts from a fresh
 * server. The server can swap a file's bytes (Replace) or ignore Range (IgnoresRange). This lets
 * tests force a corrupt file or a full reply to a resumed request.
 */
namespace Game.Tests;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using FrameWork;
using FrameWork.HotUpdate;
using Xunit;

/// <summary>
/// Chapter downloads as the chapter widget starts them (StageMSChangeCtrl's download button:
/// ChangeCurrentChapter, then StartChapterForID), fetched from a file server on 127.0.0.1.
/// </summary>
public class DownloadTests : IDisposable
{
    private readonly FileServer _server;
    private readonly string _oldUrl;

    public DownloadTests()
    {
        GameBoot.Boot();
        _server = new FileServer(Path.Combine(AppContext.BaseDirectory, "DownloadServer"));
        // The old value is kept for Dispose. If it was unset it is null, and setting null removes
        // the variable again.
        _oldUrl = Environment.GetEnvironmentVariable("GAME_DOWNLOAD_URL");
        Environment.SetEnvironmentVariable("GAME_DOWNLOAD_URL", _server.Url);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DOWNLOAD_URL", _oldUrl);
        // Closing the listener makes the Serve thread's blocking GetContext throw, which ends that
        // thread.
        _server.Dispose();
    }

    [Fact]
    public void AChapterDownloadLandsWithItsListedMd5()
    {
        MultiDownloader downloader = StartChapter(2);

        Assert.True(RunUntil(() => downloader.isAllDownloadComplete));
        Assert.Equal("23c437f2fe2d242fd0b58b4af5d7f166", Md5(HUtils.DataPath + "chapter2/stage_2_1"));
        Assert.Equal("9dee38b7d649a91345f391e59aa6cf00", Md5(HUtils.DataPath + "chapter2/stage_2_2"));
        // Once the file is complete, its .temp file is gone.
        Assert.False(File.Exists(HUtils.DataPath + "chapter2/stage_2_1.temp"));
        Assert.True(HUtils.IsDownloaded("chapter2"));
        Assert.Equal(1f, downloader.TotalProgress);
    }

    [Fact]
    public void AnInterruptedFileResumesFromItsTempFile()
    {
        byte[] whole = File.ReadAllBytes(_server.FilePath("chapter3/stage_3_1"));
        Directory.CreateDirectory(HUtils.DataPath + "chapter3");
        // whole[..400] is bytes 0 to 399, so the resumed request must start at byte 400.
        File.WriteAllBytes(HUtils.DataPath + "chapter3/stage_3_1.temp", whole[..400]);

        MultiDownloader downloader = StartChapter(3);

        Assert.True(RunUntil(() => downloader.isAllDownloadComplete));
        Assert.Equal("9e07b1aabe643d21291a9d78beaef644", Md5(HUtils.DataPath + "chapter3/stage_3_1"));
        // The server then answers 206 with bytes 400 through 930, which is 531 bytes.
        Assert.Contains("/0.0.1/android/chapter3/stage_3_1 bytes=400-930", _server.Requests);
    }

    [Fact]
    public void AFileWithTheWrongMd5IsRefusedAndFetchedAgain()
    {
        byte[] whole = File.ReadAllBytes(_server.FilePath("chapter4/stage_4_1"));
        byte[] wrong = (byte[])whole.Clone();
        // Flipping every bit of the first byte changes the file's MD5.
        wrong[0] ^= 0xff;
        _server.Replace("chapter4/stage_4_1", wrong);

        MultiDownloader downloader = StartChapter(4);

        // The bad copy is thrown away and fetched again, never put in place.
        Assert.True(RunUntil(() => _server.Count("chapter4/stage_4_1") >= 3));
        Assert.False(File.Exists(HUtils.DataPath + "chapter4/stage_4_1"));
        Assert.False(downloader.isAllDownloadComplete);
        Assert.False(HUtils.IsDownloaded("chapter4"));

        // Once the server has the right file, the retry lands it.
        _server.Replace("chapter4/stage_4_1", whole);
        Assert.True(RunUntil(() => downloader.isAllDownloadComplete));
        Assert.Equal("b4e3c7af2a7de26a58c228d28c71f25b", Md5(HUtils.DataPath + "chapter4/stage_4_1"));
    }

    [Fact]
    public void AServerThatIgnoresTheRangeStillGivesAnInterruptedFileWhole()
    {
        byte[] whole = File.ReadAllBytes(_server.FilePath("chapter3/stage_3_1"));
        _server.Replace("update/stage_3_1", whole);
        // The server now answers 200 with the whole file even though a 400-byte temp file exists.
        // Appending that reply after the 400 bytes would make a longer file whose MD5 fails.
        _server.IgnoresRange = true;
        Directory.CreateDirectory(HUtils.DataPath + "update");
        File.WriteAllBytes(HUtils.DataPath + "update/stage_3_1.temp", whole[..400]);

        // as the resource update fetches the files of its list
        MultiDownloader downloader = new MultiDownloader(new List<string> { "update/stage_3_1|" + whole.Length + "|9e07b1aabe643d21291a9d78beaef644" }, whole.Length);

        Assert.True(RunUntil(() => downloader.isAllDownloadComplete));
        Assert.Equal("9e07b1aabe643d21291a9d78beaef644", Md5(HUtils.DataPath + "update/stage_3_1"));
    }

    // What StageMSChangeCtrl does for the chapter page it shows and its download button.
    private static MultiDownloader StartChapter(int chapter)
    {
        StageManager.Instance.ChangeCurrentChapter(chapter);
        StageManager.Instance.StartChapterForID(null);
        return StageManager.Instance.GetChapterDownLoad();
    }

    // Frames with a short real pause each, since the files arrive off the frame loop.
    private static bool RunUntil(Func<bool> done)
    {
        return GameBoot.RunUntil(() =>
        {
            // The files arrive on other threads, so each frame pauses 2 ms. 3000 frames therefore
            // wait at least 6 seconds.
            Thread.Sleep(2);
            return done();
        }, 3000);
    }

    private static string Md5(string path)
    {
        // Lowercase hex, the same form as the expected strings.
        return Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(path)));
    }

    /// <summary>
    /// Serves a folder on 127.0.0.1 at a free port, honouring "Range: bytes=a-b" (206), and keeps
    /// "path range" of every request.
    /// </summary>
    private sealed class FileServer : IDisposable
    {
        private readonly string _root;
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, byte[]> _replaced = new ConcurrentDictionary<string, byte[]>();

        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
        public readonly string Url;
        // Set, the server answers every request with the whole file, as one that ignores "Range" does.
        public volatile bool IgnoresRange;

        public FileServer(string root)
        {
            _root = root;
            // Binding to port 0 lets the operating system pick a free port, which is read back and
            // then given to the HttpListener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end with a slash.
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // A background thread, so it does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string FilePath(string path)
        {
            // Maps a request-style path to its file on disk, using the same version and platform
            // folders the requests use.
            return Path.Combine(_root, "0.0.1", "android", path);
        }

        // Serves these bytes for <version>/android/path from now on.
        public void Replace(string path, byte[] bytes)
        {
            // Keys are full request paths, so Serve finds them by AbsolutePath before it looks on
            // disk.
            _replaced["/0.0.1/android/" + path] = bytes;
        }

        public int Count(string path)
        {
            int n = 0;
            foreach (string r in Requests)
            {
                // The trailing space keeps "stage_4_1" from also counting "stage_4_10" or
                // "stage_4_1.temp".
                if (r.StartsWith("/0.0.1/android/" + path + " "))
                {
                    n++;
                }
            }
            return n;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                string range = context.Request.Headers["Range"];
                // With no Range header, range is null and the entry ends in a bare space, which
                // Count still matches.
                Requests.Enqueue(path + " " + range);
                HttpListenerResponse response = context.Response;
                byte[] body;
                if (!_replaced.TryGetValue(path, out body))
                {
                    // Without TrimStart, Path.Combine would treat the rooted path as absolute and
                    // drop _root.
                    string file = Path.Combine(_root, path.TrimStart('/'));
                    body = File.Exists(file) ? File.ReadAllBytes(file) : null;
                }
                if (body == null)
                {
                    response.StatusCode = 404;
                    response.Close();
                    continue;
                }
                long from = 0;
                // By default the whole body is sent with the listener's default status of 200.
                long to = body.Length - 1;
                if (range != null && range.StartsWith("bytes=") && !IgnoresRange)
                {
                    // Substring(6) drops "bytes=". "400-" splits into "400" and "", and an empty
                    // end keeps to at the last byte.
                    string[] parts = range.Substring(6).Split('-');
                    from = long.Parse(parts[0]);
                    if (parts[1] != "")
                    {
                        // An end beyond the body is cut to the last byte.
                        to = Math.Min(long.Parse(parts[1]), to);
                    }
                    // A start past the end gets 416. For example, "bytes=931-" on a 931-byte body
                    // gives from 931 and to 930.
                    if (from > to)
                    {
                        response.StatusCode = 416;
                        response.Close();
                        continue;
                    }
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + body.Length);
                }
                // Both ends are inclusive, so 400 to 930 sends 531 bytes.
                response.ContentLength64 = to - from + 1;
                response.OutputStream.Write(body, (int)from, (int)(to - from + 1));
                response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
