/*
 * Exception for an absent setting; its message is exactly the setting name that was passed in.
 */
using System;

namespace Quadato.Core.Exceptions
{
    public class MissingSettingException : Exception
    {
        public MissingSettingException(string settingName) : base(settingName) {}
    }
}
