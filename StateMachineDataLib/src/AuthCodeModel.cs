/*
 * Serializable record of a device auth code with its expiry, device details and authorization URL.
 */
using System;

[Serializable]
public class AuthCodeModel
{
    public long expires_in;
    public string auth_code = string.Empty;
    public string device_id = string.Empty;
    public string auth_url = string.Empty;
    public string device_name = string.Empty;
}
