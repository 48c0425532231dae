/*
 * Captcha impediment that exposes the image URI and takes the typed solution through a write-only
 * property.
 */
using System;

namespace PluginsManager
{
    public interface ICaptchaImpediment : IManagedImpediment, IDisposable
    {
        string captchaUri { get; }
        string solution { set; }
    };
};
