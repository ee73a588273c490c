/*
 * Holds a proxy host, port and login credentials.
 */
using System;



namespace torsafen
{
    public class NativeProxyInfo
    {
        public string host;
        public Int32 port;
        public string user;
        public string pass;
    }
}
