/*
 * Base request packet with a unique key that starts null, a key that starts empty, an optional
 * object to bind to, and a command text, all set freely by callers. The one-argument constructor
 * only presets the unique key.
 */
using System;

namespace IxriRia.Meta.Biz
{
    public class TransPacket
    {
        String FPacketUniqueKey = null;
        String FPacketKey = "";
        Object FBindTarget = null;
        String command;

        public String PacketUniqueKey
        {
            get { return this.FPacketUniqueKey; }
            set { this.FPacketUniqueKey = value; }
        }

        public String PacketKey
        {
            get { return this.FPacketKey; }
            set { this.FPacketKey = value; }
        }

        public Object BindTarget
        {
            get { return this.FBindTarget; }
            set { this.FBindTarget = value; }
        }

        public TransPacket()
        {

        }

        public TransPacket(String uniKey)
        {
            this.FPacketUniqueKey = uniKey;
        }

        public string Command
        {
            get
            {
                return command;
            }
            set
            {
                command = value;
            }
        }
    }
}
