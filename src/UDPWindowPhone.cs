/*
 * Subclasses UDPConnection, adding nothing beyond an empty constructor.
 */
using UnityEngine;
using System.Net.Sockets;

public class UDPWindowPhone : UDPConnection
{
    public UDPWindowPhone()
    {

    }
}
