using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    private Socket tcpSocket;
    // Start is called before the first frame update
    void Start()
    {
        // Connects to a server on the local machine at port 6000 on start; Connect, Receive and
        // Send all block the main thread.
        tcpSocket=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
        tcpSocket.Connect(IPAddress.Parse("127.0.0.1"),6000);
        Debug.Log("连接服务器");
        byte[] buffer = new byte[1024];
        // Reads one message of up to 1024 bytes; a longer reply is cut off, and only the count
        // bytes received are decoded.
        int count =tcpSocket.Receive(buffer);
        Debug.Log(Encoding.UTF8.GetString(buffer, 0, count));
        tcpSocket.Send(Encoding.UTF8.GetBytes("你好"));
        tcpSocket.Close();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
