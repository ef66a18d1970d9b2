/*
 * Lists three file access levels: read, write, and readwrite combined.
 */
namespace iCANVAS.Dialog.Biz
{
    public enum enumFileAuthority
    {
        read, write, readwrite
    }
}
