/*
 * Serializable SDK settings edited in the Unity inspector: a debug flag, API version,
 * auto-detected platform, and an auth check interval (default 3) and auth timeout (default 300).
 */
using System;
using UnityEngine;

[Serializable]
public class SDKSettingsModel
{
    [Tooltip("Режим отладки")]
    public bool debug_mode = false;
    [Tooltip("Версия API")]
    public string api_version = "5.103";
    [Tooltip("Platform (Определяется автоматически)")]
    public string platform = string.Empty;
    [Tooltip("Интервал проверки авторизации")]
    public float auth_interval = 3.0f;
    [Tooltip("Таймаут Авторизации")]
    public float auth_timeout = 300.0f;
}
