/*
 * Holds two standalone checks. The first is that ids from IdGenerater differ and carry the current
 * second above their low 16 bits. The second is that NewBehaviourScript, once added, reads a
 * greeting from a local TCP server and sends a reply. The socket test runs that server itself and
 * stops the listener in finally, so the port is freed even when an assert fails.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MiscTests : GameTest
{
    [Fact]
    public void IdsFromOneSecondAreDistinctAndCarryTheTime()
    {
        long a = IdGenerater.GenerateId();
        long b = IdGenerater.GenerateId();
        Assert.NotEqual(a, b);
        // Shifting right by 16 leaves the seconds. The range allows one second of slack because
        // the clock may tick between making the id and reading it.
        Assert.InRange(a >> 16, TimeHelper.NowSeconds() - 1, TimeHelper.NowSeconds());
    }

    // NewBehaviourScript talks to a server on this machine at port 6000; the test plays that server.
    [Fact]
    public void SocketScriptReadsTheGreetingAndAnswers()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 6000);
        server.Start();
        try
        {
            // Accepting runs on a task because it blocks until the script connects, which can only
            // happen once the component is added below.
            Task<string> answer = Task.Run(() =>
            {
                using Socket client = server.AcceptSocket();
                client.Send(Encoding.UTF8.GetBytes("welcome"));
                byte[] buffer = new byte[64];
                // Receive returns the byte count, so only the bytes actually read are decoded.
                return Encoding.UTF8.GetString(buffer, 0, client.Receive(buffer));
            });
            new GameObject("Client").AddComponent<NewBehaviourScript>();
            Run("wait 0.1");
            // Wait(5000) bounds the test if no reply ever arrives.
            Assert.True(answer.Wait(5000));
            Assert.Equal("你好", answer.Result);
        }
        finally
        {
            server.Stop();
        }
    }
}
