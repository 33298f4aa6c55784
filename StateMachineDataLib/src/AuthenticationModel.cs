/*
 * Serializable record of an access token, its expires_in value and user id.
 */
using System;

[Serializable]
public class AuthenticationModel
{
    public string access_token = string.Empty;
    public int expires_in;
    public int user_id;
}
