/*
 * Empty serializable class, used as the type of BaseRequestModel's response field.
 */
using System;

[Serializable]
public class BaseResponseModel
{
}
