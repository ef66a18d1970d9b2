namespace iCANVAS.Module.WebService
{
    /// <summary>
    /// Called with the result of a WebServiceClient request.
    /// </summary>
    public delegate void CallBackFunction(WebServiceClientArgs arg);
}
