using System;

namespace Quadato.Core.DataBase.Import
{
    /// <summary>
    /// Console for Import Messages
    /// </summary>
    public interface IConsole
    {
        /// <summary>
        /// Output Messages
        /// </summary>
        /// <param name="message"></param>
        void AddMessageToConsole(string message);

        /// <summary>
        /// Set your progress from 0-1
        /// </summary>
        /// <param name="progress"></param>
        void SetProgress(double progress);
    }
}
