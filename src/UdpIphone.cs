/*
 * Subclasses UDPConnection with only an empty constructor added.
 */
using UnityEngine;
using System.Net.Sockets;

public class UdpIphone : UDPConnection {

    public UdpIphone()
    {
 
    }
}
