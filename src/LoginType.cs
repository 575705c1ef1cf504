/// <summary>
/// Login session saved as an int: 0 = social (Google), 1 = guest. Guess and Google are older names of the same values.
/// </summary>
public enum LoginType
{
    SOCIAL_LOGIN = 0,
    GUEST_LOGIN = 1,
    Google = SOCIAL_LOGIN,
    Guess = GUEST_LOGIN
}
