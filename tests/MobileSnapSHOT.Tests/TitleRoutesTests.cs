/*
 * Drives the title screen's routes other than the cockpits, each test starting from App.AtTitle.
 * The test-connection tests ping a typed address, then receive a UDP packet sent from a background
 * task on loopback port 1401. Receiving stays disabled until a ping succeeds. The weather, update
 * and local-server tests check the scene switch and back, the no-internet message and re-enabled
 * button, and the hidden local button.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    /// <summary>The title screen's routes besides the cockpits: test connection, weather, updates, local server.</summary>
    public class TitleRoutesTests
    {
        /// <summary>
        /// Opens the test-connection scene and asserts it loaded. The returned App is not disposed
        /// here; each caller disposes it in its using block.
        /// </summary>
        static App AtTestConnection()
        {
            App app = App.AtTitle();
            app.Do("click Test Connection Button", "wait 0.5");
            Assert.Equal("Test Connection Scene", SceneManager.GetActiveScene().name);
            return app;
        }

        [Fact]
        public void TestConnectionPingsTheTypedAddressThenReceivesAPacketOnPort1401()
        {
            using (App app = AtTestConnection())
            {
                // The receive button's collider is off until a ping to a valid address has
                // succeeded.
                Assert.False(App.Find("RecvPktButton").GetComponent<BoxCollider>().enabled);
                app.Do("call IPAddressInput UIInput.set_value 127.0.0.1", "call Test Connection Panel TestConnectionPanel.TestPingHost");
                Assert.Equal("Ping Success to IP Address: 127.0.0.1", App.Label("PingResponsLabel"));
                Assert.True(App.Find("RecvPktButton").GetComponent<BoxCollider>().enabled);

                // The receive waits frame by frame until a datagram arrives: one is sent every 50 ms
                // until it has.
                using (CancellationTokenSource stop = new CancellationTokenSource())
                {
                    // The sender is not awaited; it keeps sending one byte every 50 ms until the
                    // token is cancelled, so the receive cannot miss the only datagram.
                    Task.Run(async () =>
                    {
                        using (UdpClient udp = new UdpClient())
                            while (!stop.IsCancellationRequested)
                            {
                                udp.Send(new byte[] { 1 }, 1, new IPEndPoint(IPAddress.Loopback, 1401));
                                await Task.Delay(50);
                            }
                    });
                    app.Do("call Test Connection Panel TestConnectionPanel.TestRecvPktFromServer", "wait 1");
                    // Cancelled once the receive and its one-second wait have run; the using block
                    // then disposes the token source.
                    stop.Cancel();
                }
                Assert.Equal("Received packet from: 127.0.0.1", App.Label("RecvPktResponseLabel"));
            }
        }

        [Fact]
        public void TestConnectionRejectsAMalformedAddressAndKeepsReceiveOff()
        {
            using (App app = AtTestConnection())
            {
                // 999 is above 255 for one octet, so the address is rejected before any ping and
                // receive stays off.
                app.Do("call IPAddressInput UIInput.set_value 999.1.1.1", "call Test Connection Panel TestConnectionPanel.TestPingHost");
                Assert.Equal("Invalid IP Address format", App.Label("PingResponsLabel"));
                Assert.False(App.Find("RecvPktButton").GetComponent<BoxCollider>().enabled);
            }
        }

        [Fact]
        public void SpeedTestFindsNoWiFiAdapter()
        {
            using (App app = AtTestConnection())
            {
                app.Do("call Test Connection Panel TestConnectionPanel.RunSpeedTest");
                Assert.Equal("No Wi-Fi connection found.", App.Label("SpeedTestResponseLabel"));
            }
        }

        [Fact]
        public void WeatherButtonLoadsTheWeatherSceneAndBackLeadsToTheTitle()
        {
            using (App app = App.AtTitle())
            {
                app.Do("click Weather Button", "wait 0.5");
                Assert.Equal("Weather Conditions Scene", SceneManager.GetActiveScene().name);
                Assert.Null(App.Find("Weather Button"));
                app.Do("click Back Button", "wait 0.5");
                Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
                Assert.NotNull(App.Find("Weather Button"));
            }
        }

        [Fact]
        public void UpdateCheckWithoutInternetSaysSoAndTheButtonWorksAgain()
        {
            using (App app = App.AtTitle())
            {
                // Do returns the shown text, so the quoted message can be matched straight away.
                // The button's collider is off while the check runs.
                Assert.Contains("\"Checking Connection...\"", app.Do("click Updates Button", "show Is Connected Message"));
                Assert.False(App.Find("Updates Button").GetComponent<BoxCollider>().enabled);

                string message = "";
                // Polls every half second, at most 80 times (40 seconds), until the failure
                // message appears.
                for (int i = 0; i < 80 && !message.Contains("Could not make"); i++)
                    message = app.Do("wait 0.5", "show Is Connected Message");
                Assert.Contains("\"Could not make a connection, make sure you are connected to the internet\"", message);

                // After about three more seconds the message is removed and the button accepts a
                // new check, which shows the first message again.
                app.Do("wait 3.2");
                Assert.Null(App.Find("Is Connected Message"));
                Assert.True(App.Find("Updates Button").GetComponent<BoxCollider>().enabled);
                Assert.Contains("\"Checking Connection...\"", app.Do("click Updates Button", "show Is Connected Message"));
            }
        }

        [Fact]
        public void LocalServerButtonIsHiddenOffWindows()
        {
            using (App app = App.AtTitle())
            {
                Assert.NotNull(App.Find("Mobile SnapSHOT Button"));
                // The local-server button is absent from the title here, while the other cockpit
                // button is present.
                Assert.Null(App.Find("Mobile SnapSHOT Local Button"));
            }
        }
    }
}
