/*
 * Serializable error record where error_code starts at -1 and error_msg starts empty.
 */
using System;

[Serializable]
public class BaseErrorModel
{
    public int error_code = -1;
    public string error_msg = string.Empty;
}
