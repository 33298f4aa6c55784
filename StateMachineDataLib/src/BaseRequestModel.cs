/*
 * Serializable wrapper that pairs a response with an error; both fields start null.
 */
using System;

[Serializable]
public class BaseRequestModel
{
    public BaseResponseModel response;
    public BaseErrorModel error;
}
