struct QCARMacros
{
#if UNITY_IPHONE
    public const string PLATFORM_DLL     = "__Internal";
#else
    public const string PLATFORM_DLL     = "QCARWrapper";
#endif
}
