/*
 * An exception that carries only the message the caller passes in.
 */
using System;

namespace IxriRia.Meta.Biz
{
    public class UserCancelException: Exception
    {
        public UserCancelException(String msg):base(msg)
        {
        }
    }
}
