/*
 * Reports whether a native module can be loaded and, when it cannot, which DLLs in its import
 * chain are missing. The constructor tries LoadLibrary; on failure it reads the module's import
 * table with DllImportCollection and builds a nested checker for each imported name, so missing
 * modules are gathered recursively and merged upward. CheckExternalMethods then compares
 * DllImport-attributed methods against the module's exports using the handle kept from
 * construction, and Dispose releases that handle.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Quadato.Utils.Core.DllHelpers
{
    public class DllLoadabilityChecker : IDisposable
    {
        #region Win32 API Declaration

        [DllImport("Kernel32.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr GetProcAddress(
            IntPtr hModule,
            string procName);

        [DllImport("Kernel32.dll")]
        static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr LoadLibrary(string moduleName);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        static extern Int32 SetErrorMode(
            Int32 uMode);
        #endregion

        public DllLoadabilityChecker(String moduleName)
        {
            if (String.IsNullOrEmpty(moduleName))
                throw new ArgumentException("'moduleName' cannot be an empty string.");

            _moduleName = moduleName;

            // The error mode is changed only around LoadLibrary and restored in finally, so the
            // process setting is put back even if the load throws.
            int oldErrorMode = SetErrorMode(0x0001);
            try
            {
                _moduleHandle = LoadLibrary(moduleName);
            }
            finally
            {
                SetErrorMode(oldErrorMode);
            }

            if (_moduleHandle == IntPtr.Zero)
            {
                checkStaticImports(moduleName);
            }
        }

        ~DllLoadabilityChecker()
        {
            Dispose(false);
        }

        /// <summary>
        /// A name that is not an existing file is recorded as missing itself. Otherwise each import
        /// gets its own checker, and when one fails to load, its name and its own missing list are
        /// added, the nested names only if not already present.
        /// </summary>
        private void checkStaticImports(String moduleName)
        {
            if (!File.Exists(moduleName))
            {
                _missingImportModules.Add(moduleName);
                return;
            }
            DllImportCollection dllCollection = new DllImportCollection(moduleName);

            foreach (string importedModuleName in dllCollection.Imports)
            {
                // Each nested checker is disposed at once, freeing any library it managed to load.
                using (DllLoadabilityChecker moduleloader = new DllLoadabilityChecker(importedModuleName))
                {
                    if (!moduleloader.IsLoaded)
                    {
                        _missingImportModules.Add(importedModuleName);
                        foreach (string missedImport in moduleloader.MissingImportModules)
                        {
                            if (!_missingImportModules.Contains(missedImport))
                                _missingImportModules.Add(missedImport);
                        }
                    }
                }
            }
        }

        public string ModuleName
        {
            get { return _moduleName; }
        }

        public bool IsLoaded
        {
            get { return _moduleHandle != IntPtr.Zero; }
        }

        public string[] MissingImportModules
        {
            get
            {
                String[] modules = new string[_missingImportModules.Count];
                _missingImportModules.CopyTo(modules, 0);
                return modules;
            }
        }

        public string[] MissingExternalMethods
        {
            get
            {
                String[] modules = new string[_missingExternalMethods.Count];
                _missingExternalMethods.CopyTo(modules, 0);
                return modules;
            }
        }

        /// <summary>
        /// After this the collections are null, so the array properties and CheckExternalMethods
        /// can no longer be used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsLoaded)
                FreeLibrary(_moduleHandle);
            _moduleHandle = IntPtr.Zero;
            _missingImportModules = null;
            _missingExternalMethods = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only attributes whose Value exactly matches the name given to the constructor count. An
        /// entry point is missing when the module did not load or GetProcAddress cannot find it,
        /// and is recorded as "module:entry". Results build up across calls, so the method returns
        /// false if any call so far found a missing method.
        /// </summary>
        public bool CheckExternalMethods(List<MethodInfo> externalMethods)
        {
            foreach (MethodInfo methodInfo in externalMethods)
            {
                object[] attributes = methodInfo.GetCustomAttributes(typeof(DllImportAttribute), true);
                foreach (DllImportAttribute dllImportAttribute in attributes)
                {
                    if (dllImportAttribute.Value != _moduleName)
                        continue;
                    if (!IsLoaded || GetProcAddress(_moduleHandle, dllImportAttribute.EntryPoint) == IntPtr.Zero)
                        _missingExternalMethods.Add(String.Format("{0}:{1}", _moduleName, dllImportAttribute.EntryPoint));
                }
            }
            return _missingExternalMethods.Count == 0;
        }

        private IntPtr _moduleHandle;
        private string _moduleName;
        private StringCollection _missingImportModules = new StringCollection();
        private StringCollection _missingExternalMethods = new StringCollection();
    }
}
