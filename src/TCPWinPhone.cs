/*
 * Adds nothing of its own; all behaviour comes from UDPConnection.
 */
using UnityEngine;
using System.Net.Sockets;
using Unity.IO.Compression;
using MiniJSON;
public class TCPWinPhone : UDPConnection
{
}
