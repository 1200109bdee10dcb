/*
 * Checks when ads ask the config server: replies are applied directly to see which ones stop
 * further checks for the current app version, and ads init runs against a local server to see that
 * the callback waits for the reply, or for its failure, during frames.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Fancy.Mob;
using Fancy.Mob.Internal.Ads;
using UnityEngine;
using Xunit;

public class ServerConfigTests
{
    [Fact]
    public void The_server_is_asked_until_a_reply_unlocks_this_version()
    {
        Game.Reset();
        Environment.SetEnvironmentVariable("UNITY_APP_VERSION", "2.0");
        try
        {
            AdsServerConfig.DeleteCheckedVersion();
            Assert.True(AdsServerConfig.ShouldCheckServerConfig());

            // A status 0 reply changes nothing: ads stay on and the server is asked again.
            AdsServerConfig.ApplyServerConfig(new ConfigResponse { status = 0, ads_enabled = 0, version = "2.0" });
            Assert.True(FancyAds.activeOnServer && AdsServerConfig.ShouldCheckServerConfig());

            // Status 1 with ads_enabled 0 turns ads off but does not mark this version checked.
            AdsServerConfig.ApplyServerConfig(new ConfigResponse { status = 1, ads_enabled = 0, version = "2.0" });
            Assert.False(FancyAds.activeOnServer);
            Assert.True(AdsServerConfig.ShouldCheckServerConfig());

            AdsServerConfig.ApplyServerConfig(new ConfigResponse { status = 1, ads_enabled = 1, version = "2.0" });
            Assert.False(AdsServerConfig.ShouldCheckServerConfig());

            AdsServerConfig.DeleteCheckedVersion();
            // A reply naming 1.9 while the app reports 2.0 still stops the checks.
            AdsServerConfig.ApplyServerConfig(new ConfigResponse { status = 1, ads_enabled = 0, version = "1.9" });
            Assert.False(AdsServerConfig.ShouldCheckServerConfig());

            Environment.SetEnvironmentVariable("UNITY_APP_VERSION", "2.1");
            // A checked version does not carry over to a new app version, so 2.1 asks again.
            Assert.True(AdsServerConfig.ShouldCheckServerConfig());
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_APP_VERSION", null);
        }
    }

    [Fact]
    public void Ads_init_asks_the_config_server_and_calls_back_after_its_reply()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var server = ConfigServer.Start(port, Application.identifier, "1.0");
        // The host mapping points the config server's name at the local port.
        Environment.SetEnvironmentVariable("UNITY_HOSTS", "www.config-server.example=http://127.0.0.1:" + port);
        try
        {
            AdsServerConfig.DeleteCheckedVersion();
            Environment.SetEnvironmentVariable("UNITY_APP_VERSION", "1.0");
            // For app version 1.0 the local server's reply leaves ads off and the version
            // unchecked, while for 1.1 ads come on and the version is marked checked.
            Assert.False(InitAdsWithServerConfig());
            Assert.True(AdsServerConfig.ShouldCheckServerConfig());

            Environment.SetEnvironmentVariable("UNITY_APP_VERSION", "1.1");
            Assert.True(InitAdsWithServerConfig());
            Assert.False(AdsServerConfig.ShouldCheckServerConfig());

            server.Stop();
            AdsServerConfig.DeleteCheckedVersion();
            // With the server stopped, init still calls back with ads on, and the log names the
            // port.
            string log = Game.Log(() => Assert.True(InitAdsWithServerConfig()));
            Assert.Contains(port.ToString(), log);
        }
        finally
        {
            server.Close();
            Environment.SetEnvironmentVariable("UNITY_HOSTS", null);
            Environment.SetEnvironmentVariable("UNITY_APP_VERSION", null);
        }
    }

    /// <summary>Says whether ads are on once init has called back.</summary>
    static bool InitAdsWithServerConfig()
    {
        Game.Reset();
        bool inited = false;
        FancyAds.Init(new AdSlots { Provider = ProviderType.TouTiao, AdsAppId = "app", UseConfigOnServer = true }, () => inited = true);
        // Init does not call back at once; the callback comes during the frames that follow.
        Assert.False(inited);
        Assert.True(Game.RunFrames(() => inited));
        return FancyAds.IsEnabled();
    }
}
