/*
 * A UDPConnection subclass that adds only an empty constructor.
 */
using UnityEngine;


public class UDPWeb : UDPConnection {

    public UDPWeb()
    {

    }

}
