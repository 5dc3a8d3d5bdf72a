/*
 * Lists the DLL names a PE file imports by parsing its raw bytes rather than loading it. The
 * constructor copies the whole file into unmanaged memory and parses it at once, so Imports is
 * complete once construction returns. The DOS header gives the NT header offset, and the import
 * data directory gives an RVA. rvaToFileOffset maps that RVA to a file offset through the section
 * table, and the descriptors found there are read until one has a zero Name.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace Quadato.Utils.Core.DllHelpers
{

    public class DllImportCollection : IDisposable
    {

        public DllImportCollection(String fileName)
        {
            // The bytes are copied into unmanaged memory so Marshal.PtrToStructure can read header
            // structs at any offset; _bytesInt keeps the base address as a number for that
            // arithmetic.
            _bytes = File.ReadAllBytes(fileName);
            _bytesPtr = Marshal.AllocHGlobal(_bytes.Length);
            _bytesInt = _bytesPtr.ToInt64();
            Marshal.Copy(_bytes, 0, _bytesPtr, _bytes.Length);

            loadImports();
        }

        ~DllImportCollection()
        {
            Dispose(false);
        }

        private void loadImports()
        {
            WinNT.IMAGE_DOS_HEADER dosHeader = copyToImageDosHeader(0);
            WinNT.IMAGE_NT_HEADERS ntHeaders = copyToImageNtHeaders(dosHeader.e_lfanew);
            int importDirectoryOffset = rvaToFileOffset(ntHeaders.OptionalHeader.DataDirectory[(int)WinNT.DataDirectoryIndex.IMAGE_DIRECTORY_ENTRY_IMPORT].VirtualAddress);
            // rvaToFileOffset returns 0 when no section holds the RVA, which is treated as no
            // import table, leaving Imports empty.
            if (importDirectoryOffset == 0)
                return;

            WinNT.IMAGE_IMPORT_DESCRIPTOR importDescriptor = copyToImageImportDescriptor(importDirectoryOffset);
            int importDescriptorOffset = 0;
            // A descriptor with a zero Name ends the array; each Name is itself an RVA of a
            // null-terminated ANSI string, so it is mapped to a file offset too.
            while (importDescriptor.Name != 0)
            {
                String dllName = copyToString(rvaToFileOffset(importDescriptor.Name));
                _importDlls.Add(dllName);

                importDescriptorOffset += Marshal.SizeOf(importDescriptor);
                importDescriptor = copyToImageImportDescriptor(importDirectoryOffset + importDescriptorOffset);
            }
        }

        /// <summary>
        /// For an RVA of 0x2100 in a section with VirtualAddress 0x2000 and PointerToRawData 0x600,
        /// the result is 0x2100 + 0x600 - 0x2000 = 0x700.
        /// </summary>
        private int rvaToFileOffset(int dwRVA)
        {

            WinNT.IMAGE_DOS_HEADER dosHeader = copyToImageDosHeader(0);
            WinNT.IMAGE_SECTION_HEADER sectionHeader = getSection(dosHeader.e_lfanew, dwRVA);
            if (WinNT.IMAGE_SECTION_HEADER.Empty.Equals(sectionHeader))
                return 0;

            return dwRVA + sectionHeader.PointerToRawData - sectionHeader.VirtualAddress;
        }

        /// <summary>
        /// Reads up to NumberOfSections headers placed right after the NT headers, skipping any
        /// whose VirtualAddress is zero or whose raw data ends before dwRVA, and returns the first
        /// other one; Empty means none matched.
        /// </summary>
        private WinNT.IMAGE_SECTION_HEADER getSection(int ntHeaderOffset, int dwRVA)
        {
            WinNT.IMAGE_NT_HEADERS ntHeaders = copyToImageNtHeaders(ntHeaderOffset);
            WinNT.IMAGE_SECTION_HEADER sectionHeader = copyToImageSectionHeader(ntHeaderOffset + Marshal.SizeOf(typeof(WinNT.IMAGE_NT_HEADERS)));
            int offset = 0;
            int i = 0;
            while (i < ntHeaders.FileHeader.NumberOfSections)
            {
                if (sectionHeader.VirtualAddress == 0 || dwRVA > sectionHeader.VirtualAddress + sectionHeader.SizeOfRawData)
                {
                    offset += Marshal.SizeOf(sectionHeader);
                    sectionHeader = copyToImageSectionHeader(ntHeaderOffset + Marshal.SizeOf(typeof(WinNT.IMAGE_NT_HEADERS)) + offset);
                    ++i;
                    continue;
                }
                return sectionHeader;
            }
            return WinNT.IMAGE_SECTION_HEADER.Empty;
        }

        private WinNT.IMAGE_NT_HEADERS copyToImageNtHeaders(int offset)
        {
            return (WinNT.IMAGE_NT_HEADERS)Marshal.PtrToStructure((IntPtr)(_bytesInt + offset), typeof(WinNT.IMAGE_NT_HEADERS));
        }

        private WinNT.IMAGE_SECTION_HEADER copyToImageSectionHeader(int offset)
        {
            return (WinNT.IMAGE_SECTION_HEADER)Marshal.PtrToStructure((IntPtr)(_bytesInt + offset), typeof(WinNT.IMAGE_SECTION_HEADER));
        }

        private WinNT.IMAGE_DOS_HEADER copyToImageDosHeader(int offset)
        {
            return (WinNT.IMAGE_DOS_HEADER)Marshal.PtrToStructure((IntPtr)(_bytesInt + offset), typeof(WinNT.IMAGE_DOS_HEADER));
        }

        private WinNT.IMAGE_IMPORT_DESCRIPTOR copyToImageImportDescriptor(int offset)
        {
            return (WinNT.IMAGE_IMPORT_DESCRIPTOR)Marshal.PtrToStructure((IntPtr)(_bytesInt + offset), typeof(WinNT.IMAGE_IMPORT_DESCRIPTOR));

        }

        private String copyToString(int offset)
        {
            return Marshal.PtrToStringAnsi((IntPtr)(_bytesInt + offset));
        }

        /// <summary>
        /// Returns a fresh array, so callers cannot change the collected list; after Dispose the
        /// collection is null and this getter fails.
        /// </summary>
        public string[] Imports
        {
            get
            {
                String[] imports = new String[_importDlls.Count];
                _importDlls.CopyTo(imports, 0);
                return imports;
            }
        }
        /// <summary>
        /// The finalizer runs the same cleanup, and the zero check keeps a later call from freeing
        /// the block twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_bytesPtr != IntPtr.Zero)
                Marshal.FreeHGlobal(_bytesPtr);
            _bytes = null;
            _bytesInt = 0;
            _bytesPtr = IntPtr.Zero;
            _importDlls = null;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private byte[] _bytes;
        private IntPtr _bytesPtr;
        private long _bytesInt;
        private StringCollection _importDlls = new StringCollection();
    }

}
