/// <summary>
/// Login account kinds, each equal to an AccountSystem login constant.
/// </summary>
public enum eAccountType
{
    Apple = AccountSystem.LOGIN_APPLE,
    Google = AccountSystem.LOGIN_GOOGLE,
    Facebook = AccountSystem.LOGIN_NEWFACEBOOK,
    Guest = AccountSystem.LOGIN_GUEST
}
