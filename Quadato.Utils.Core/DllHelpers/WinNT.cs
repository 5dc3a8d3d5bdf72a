/*
 * Managed mirrors of the 32-bit PE structures needed to reach a module's import table. The DOS
 * header's e_lfanew gives the file offset of the NT headers, and the optional header inside them
 * carries the data directories. Section headers map a directory's virtual address to a file
 * offset. Sequential or explicit layouts place each field at its PE offset when the structs are
 * marshalled from the image bytes.
 */
using System.Runtime.InteropServices;

namespace Quadato.Utils.Core.DllHelpers
{
  /// <summary>
  /// The PE file structures (32-bit image) that DllImportCollection reads, laid out as in the file.
  /// </summary>
  public static class WinNT
  {
    public enum DataDirectoryIndex
    {
      /// <summary>
      /// In the PE format, index 1 of the data directory array is the import table; this is the
      /// only entry named here.
      /// </summary>
      IMAGE_DIRECTORY_ENTRY_IMPORT = 1
    }

    /// <summary>
    /// Only e_lfanew is declared. Size 64 keeps the struct as large as the DOS header, so the
    /// header can be read whole.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 64)]
    public struct IMAGE_DOS_HEADER
    {
      [FieldOffset(60)] public int e_lfanew;
    }

    /// <summary>
    /// 20 bytes in total (2+2+4+4+4+2+2), matching the COFF file header. The section headers follow
    /// SizeOfOptionalHeader bytes after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGE_FILE_HEADER
    {
      public ushort Machine;
      public ushort NumberOfSections;
      public int TimeDateStamp;
      public int PointerToSymbolTable;
      public int NumberOfSymbols;
      public ushort SizeOfOptionalHeader;
      public ushort Characteristics;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGE_DATA_DIRECTORY
    {
      public int VirtualAddress;
      public int Size;
    }

    /// <summary>
    /// The optional header of a 32-bit image: 96 bytes of fields, then 16 data directories.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGE_OPTIONAL_HEADER32
    {
      /// <summary>
      /// Kept as raw bytes because only the directories are used. 96 bytes plus 16 eight-byte
      /// entries gives 224 bytes, the usual PE32 optional header size.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
      public byte[] Fields;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
      public IMAGE_DATA_DIRECTORY[] DataDirectory;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGE_NT_HEADERS
    {
      /// <summary>
      /// The four-byte PE signature that comes before the file header.
      /// </summary>
      public int Signature;
      public IMAGE_FILE_HEADER FileHeader;
      public IMAGE_OPTIONAL_HEADER32 OptionalHeader;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGE_SECTION_HEADER
    {
      /// <summary>
      /// An all-zero value that callers can compare a section header against.
      /// </summary>
      public static readonly IMAGE_SECTION_HEADER Empty = new IMAGE_SECTION_HEADER();

      /// <summary>
      /// The eight-byte section name, read as one ulong rather than as a string.
      /// </summary>
      public ulong Name;
      public int VirtualSize;
      /// <summary>
      /// An RVA lies in this section when it falls between VirtualAddress and VirtualAddress plus
      /// the section's size; its file offset is then RVA − VirtualAddress + PointerToRawData. For
      /// example, RVA 0x3100 in a section at 0x3000 whose raw data starts at 0x1200 is at file
      /// offset 0x1300.
      /// </summary>
      public int VirtualAddress;
      public int SizeOfRawData;
      public int PointerToRawData;
      public int PointerToRelocations;
      public int PointerToLinenumbers;
      public ushort NumberOfRelocations;
      public ushort NumberOfLinenumbers;
      public int Characteristics;
    }

    /// <summary>
    /// The import table is an array of these 20-byte entries, ended by an entry that is all zero.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGE_IMPORT_DESCRIPTOR
    {
      public int OriginalFirstThunk;
      public int TimeDateStamp;
      public int ForwarderChain;
      /// <summary>
      /// The RVA of the imported DLL's name.
      /// </summary>
      public int Name;
      public int FirstThunk;
    }
  }
}
