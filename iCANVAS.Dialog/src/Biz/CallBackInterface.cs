/*
 * Declares a callback signature that takes AuthorityServiceArgs and returns nothing.
 */
namespace iCANVAS.Dialog.Biz
{
    public delegate void CallBackFunction(AuthorityServiceArgs arg);    
}
