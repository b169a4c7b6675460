namespace BRIRETO.Api.Values.Users
{
    public enum FailReason
    {
        InvalidLogin,
        AlreadyLoggedIn,
        WrongClientVersion,
        SoftwareDisabled,
        AccountDisabled,
        AccountExpired,
        PasswordExpired,
        TooManyUnsuccessfulLoginAttempts,
        BadUserEnteredData,
        CannotConnect,
        Welcome_Failure,
        DuplicateLogin
    }
}
