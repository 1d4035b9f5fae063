/*
 * Runs the HTTP requester and the analytics controller against a real local endpoint and the
 * recorded output. The test class itself is the ILittleReceiver passed as sender, so every
 * response lands in responses. A local HttpListener answers JSON posts and serves an image, and a
 * second free port with no listener makes one request fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LittleRequester;
using UnityEngine;
using Xunit;

public class ServiceTests : HostTest, ILittleReceiver
{
    readonly List<LittleResponse> responses = new List<LittleResponse>();
    void ILittleReceiver.OnMessageReceived(LittleResponse response) => responses.Add(response);

    static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port, which is read back and released for a
        // server or a failing request to use.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void RequesterPostsJsonAndDownloadsSprites()
    {
        Boot();
        int port = FreePort();
        var server = new HttpListener();
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        string received = null;
        // Serves requests until Stop. /image.png gets the embedded image bytes; any other path is
        // recorded as method, content type and body and answered with a fixed JSON score.
        Task.Run(async () =>
        {
            while (server.IsListening)
            {
                var context = await server.GetContextAsync();
                byte[] answer;
                if (context.Request.Url.AbsolutePath == "/image.png")
                    answer = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg==");
                else
                {
                    received = context.Request.HttpMethod + " " + context.Request.ContentType + " " + new StreamReader(context.Request.InputStream).ReadToEnd();
                    answer = Encoding.UTF8.GetBytes("{\"score\":7}");
                }
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        });
        try
        {
            var requester = Singleton<LittleHttpNetworkRequester>.instance;
            requester.SendRequest(new LittleRequest { address = $"http://127.0.0.1:{port}/score", data = "{\"level\":3}", sender = this });
            // Nothing listens on this port, so this request must come back with result false and
            // no data.
            requester.SendRequest(new LittleRequest { address = $"http://127.0.0.1:{FreePort()}/score", data = "", sender = this });
            requester.DownloadSprite(new LittleRequest { address = $"http://127.0.0.1:{port}/image.png", sender = this });
            // A short wait lets all three responses arrive before they are inspected.
            Do("wait 0.1");

            Assert.Equal("POST application/json {\"level\":3}", received);
            var answer = responses.Single(r => r.requestType == LittleRequestType.HttpRequest && r.result);
            Assert.Equal("{\"score\":7}", answer.data);
            var failed = responses.Single(r => r.requestType == LittleRequestType.HttpRequest && !r.result);
            Assert.Null(failed.data);
            var sprite = responses.Single(r => r.requestType == LittleRequestType.SpriteDownloadRequest).sprite;
            // The sprite size must match the embedded image.
            Assert.Equal((3f, 2f), (sprite.rect.width, sprite.rect.height));
        }
        finally
        {
            // Stopping ends the listening loop even when an assert fails.
            server.Stop();
        }
    }

    [Fact]
    public void AnalyticsReachBothListenersOnlyAfterConsent()
    {
        // Without consent every analytics call is dropped before it reaches the output.
        Boot(consent: false);
        Action sendAll = () =>
        {
            CustomAnalytics.AnalyticsController.OnLevelFinished(GameMode.Hostage, 2);
            CustomAnalytics.AnalyticsController.OnAmmunitionDepleted(5);
            CustomAnalytics.AnalyticsController.OnRevivePressed();
            CustomAnalytics.AnalyticsController.OnReviveGranted();
            CustomAnalytics.AnalyticsController.OnReviveDenied();
            CustomAnalytics.AnalyticsController.OnSkipLevelGranted();
            CustomAnalytics.AnalyticsController.OnSkipLevelDenied();
        };
        sendAll();
        Assert.Empty(Engine.Output);

        // Two Agree presses go through both consent pages.
        Do("press Agree", "press Agree");
        sendAll();
        // The order is exact and lines follow the call order in sendAll. Each call ends with a
        // value= line, preceded by key=value lines, and level finished writes two progress lines
        // before its value= line.
        Assert.Equal(new[]
        {
            "analytics Special Progress GameMode=GameMode_Hostage LevelFinished=LevelFinished_2",
            "analytics Player Progress GameMode=GameMode_Hostage LevelFinished=LevelFinished_2",
            "analytics Level Finished value=2 GameMode=Hostage Level=2 Level_String=Level_2 fb_level=2",
            "analytics Ammunition Depleted LevelId=LevelId_5",
            "analytics Ammunition Depleted value=1 LevelId=5",
            "analytics Revive Pressed RevivePressed=1",
            "analytics Revive Pressed value=1 Pressed=1",
            "analytics Revive Granted ReviveGranted=1",
            "analytics Revive Granted value=1 Granted=1",
            "analytics Revive Denied ReviveDenied=1",
            "analytics Revive Denied value=1 Denied=1",
            "analytics Skip Level Granted Skip Level Granted=1",
            "analytics Skip Level Granted value=1",
            "analytics Skip Level Denied Skip Level Denied=1",
            "analytics Skip Level Denied value=1",
        }, Engine.Output);
    }
}
