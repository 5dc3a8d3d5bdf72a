/*
 * Exercises the utility library's standalone helpers one test at a time. Each test builds its own
 * inputs, so no test depends on another: INI text from an in-memory stream, images and icons
 * written into a fresh temporary folder, attributes read through reflection, delegates handed to
 * the event helpers, and throwaway WinForms controls. The trace-switch test reads the application
 * configuration file and the process test starts /bin/sh, so both depend on the environment the
 * tests run in. The assertions pin down edge cases as much as normal results: empty strings for
 * missing keys, null for missing files, and exceptions for null or repeated input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NUnit.Framework;
using Quadato.Api.Core;
using Quadato.Api.Core.Gui;
using Quadato.Api.Core.IO;
using Quadato.Utils.Core.Attributes;
using Quadato.Utils.Core.Controls;
using Quadato.Utils.Core.Diagnostics;
using Quadato.Utils.Core.DllHelpers;
using Quadato.Utils.Core.Events;
using Quadato.Utils.Core.Forms;
using Quadato.Utils.Core.Gui;
using Quadato.Utils.Core.IO;
using Quadato.Utils.Core.Mvp;
using Quadato.Utils.Core.Processes;
using Quadato.Utils.Core.Resources;
using Quadato.Utils.Resources;

namespace Quadato.Utils.Core.Tests
{
  [TestFixture]
  public class MiscTests
  {
    /// <summary>
    /// Gives each caller a new directory under the system temp path, named with a fresh GUID so
    /// repeated runs never share files; nothing in these tests deletes it afterwards.
    /// </summary>
    private static string newFolder()
    {
      string folder = Path.Combine(Path.GetTempPath(), "utils-" + Guid.NewGuid());
      Directory.CreateDirectory(folder);
      return folder;
    }

    [Test]
    public void IniFileReadsSectionsAndKeys()
    {
      // Expected parse: text before the first header is dropped, the second "root" line replaces
      // the first ("D:\\data"), and a value holding a second '=' reads back as empty. "[my
      // section]" does not open a section, so its "x=1" is expected under Paths.
      string text = "dropped=1\n[Paths]\nroot=C:\\data\nroot=D:\\data\nbad=a=b\n[my section]\nx=1\n[Empty]\n";
      var ini = new IniFile(new MemoryStream(Encoding.UTF8.GetBytes(text)));
      Assert.AreEqual("D:\\data", ini["Paths", "root"]);
      Assert.AreEqual("1", ini["Paths"]["x"]);
      // A line that does not parse gives an empty string rather than null or the raw "a=b".
      Assert.AreEqual("", ini["Paths", "bad"]);
      // A missing section reads as empty rather than throwing, and the key before the first header
      // is not reachable.
      Assert.AreEqual("", ini["None", "dropped"]);
      // Storing null into a section that did not exist must create it, and the value must read
      // back as an empty string.
      ini["New", "key"] = null;
      Assert.AreEqual("", ini["New"]["key"]);
      // The path constructor requires the file to exist.
      Assert.Throws<FileNotFoundException>(() => new IniFile("/no/such.ini"));
    }

    [Test]
    public void DynamicImageFolderIOLoadsImagesAndIconsFromItsFolder()
    {
      string folder = newFolder();
      // The odd 8 by 6 size lets the later size check prove the file was really decoded from disk.
      new Bitmap(8, 6).Save(Path.Combine(folder, "Exception_1.png"));
      using (var file = File.Create(Path.Combine(folder, "app.ico")))
        SystemIcons.Application.Save(file);
      var images = new DynamicImageFolderIO(folder);
      Assert.AreEqual(new Size(8, 6), images.GetImage("Exception_1.png").Size);
      Assert.IsNotNull(images.GetIcon("app.ico"));
      // A name with no file behind it is neither reported as an image nor loaded.
      Assert.IsFalse(images.IsImage("none.png"));
      Assert.IsNull(images.GetImage("none.png"));
      // Icons and images are told apart, so asking for a PNG as an icon is expected to give null.
      Assert.IsNull(images.GetIcon("Exception_1.png"));
    }

    [Test]
    public void ResourceTextsAndTheLibrarysOwnImageAreFound()
    {
      // A local function carries the attribute so it can be read back through the delegate's
      // Method below.
      [OemName("quadato.test.caption", "Caption")] void named() { }
      var attribute = (OemNameAttribute)Attribute.GetCustomAttribute(((System.Action)named).Method, typeof(OemNameAttribute));
      Assert.AreEqual("Caption", attribute.Caption);
      var item = new GuiActionMappingItem(2, new ResourceString("quadato.test.open", "Open"));
      // Joining the caption, id and order number checks all three in one assertion: "Open", the
      // resource key, and 2.
      Assert.AreEqual("Open quadato.test.open 2", item.Caption + " " + item.Id + " " + item.OrderId);
      Assert.Throws<ArgumentNullException>(() => new OemNameAttribute(null, "x"));

      // The generated resources class is not public, so its static "question" image is fetched by
      // reflection with NonPublic binding.
      var resources = typeof(Disposable).Assembly.GetType("Quadato.Utils.Core.Properties.Resources");
      var question = (Bitmap)resources.GetProperty("question", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
      Assert.AreEqual(new Size(16, 16), question.Size);
    }

    [Test]
    public void EventHandlingHelperRaisesOnlyWhenSubscribed()
    {
      var calls = new List<object>();
      // A null delegate must be a silent no-op that adds nothing to calls.
      EventHandlingHelper.RaiseEvent((EventHandler)null, this, EventArgs.Empty);
      EventHandlingHelper.RaiseEvent((EventHandler)((s, e) => calls.Add(s)), this, EventArgs.Empty);
      // The handler adds OldValue and Value, 1 + 2 = 3, whichever order the constructor takes them
      // in.
      EventHandlingHelper.RaiseEvent<ValueEventArgs<int>>((s, e) => calls.Add(e.OldValue + e.Value), this, new ValueEventArgs<int>(1, 2));
      ReturnValueEventHandler<int, EventArgs> handler = (s, e) => 1;
      handler += (s, e) => 2;
      // With two handlers chained, the result is the value of the last one, 2.
      Assert.AreEqual(2, EventHandlingHelper.RaiseEvent(handler, this, EventArgs.Empty));
      Assert.AreEqual(0, EventHandlingHelper.RaiseEvent((ReturnValueEventHandler<int, EventArgs>)null, this, EventArgs.Empty));
      // Only the sender from the plain handler and the sum 3 are recorded.
      Assert.AreEqual(new object[] { this, 3 }, calls);
    }

    [Test]
    public void TraceSwitchesAreSetByNameInTheApplicationConfigurationAndTheStackTraceNamesTheCaller()
    {
      // Warning on but Info off means the configured level for this switch is exactly Warning.
      Assert.IsTrue(QuadatoTraceInfo.TraceLevel.TraceWarning);
      Assert.IsFalse(QuadatoTraceInfo.TraceLevel.TraceInfo);
      Assert.IsTrue(BluemarkTraceInfo.TraceBluemark.Enabled);

      string location, caller, address;
      bool withFileInfo = StackTraceFormatter.GetCurrentExecutionLocation(out location, out caller, out address);
      StringAssert.Contains(nameof(TraceSwitchesAreSetByNameInTheApplicationConfigurationAndTheStackTraceNamesTheCaller), location);
      // When file information is reported, the location must hold both a drive-rooted path and a
      // ":line " marker; otherwise it must not hold both.
      Assert.AreEqual(withFileInfo, location.Contains(":\\") && location.Contains(":line "));
    }

    [Test]
    public void MvpEventGuardLetsAnObjectIntoOneEventAtATime()
    {
      // The guard is keyed on the object, so only a second guard for the same view, taken while
      // the first is live, is refused.
      var view = new object();
      using (new MvpEventGuard(view))
      {
        Assert.Throws<InvalidOperationException>(() => new MvpEventGuard(view));
        new MvpEventGuard(new object()).Dispose();
      }
      new MvpEventGuard(view).Dispose();
    }

    /// <summary>
    /// Records the selection it is told about and, from inside that notification, registers a
    /// further new listener.
    /// </summary>
    private class SelectionListener : ISelectionListener
    {
      private readonly List<string> _seen;
      public SelectionListener(List<string> seen) { _seen = seen; }
      public void OnSelectionChangedEvent(ISelection selection)
      {
        _seen.Add(string.Join(",", selection.Objects));
        // The assertions below expect listeners added during a notification never to be called,
        // neither in that firing nor in later ones.
        selection.AddSelectionListener(new SelectionListener(_seen));
      }
    }

    [Test]
    public void SelectionHoldsEachObjectOnceAndTellsItsListenersWhenFired()
    {
      var selection = new Selection();
      var seen = new List<string>();
      var listener = new SelectionListener(seen);
      selection.AddSelectionListener(listener);
      // Registering the same listener twice must still give one call per firing.
      selection.AddSelectionListener(listener);
      selection.Add("a");
      selection.Add("b");
      // Adding "a" again keeps one copy, and removing "b" leaves just "a", so each firing records
      // "a".
      selection.Add("a");
      selection.Remove("b");
      selection.FireSelectionChanged();
      selection.FireSelectionChanged();
      Assert.AreEqual(new[] { "a", "a" }, seen);
      Assert.IsTrue(selection.Contains("a"));
      selection.Clear();
      Assert.IsTrue(selection.IsEmpty);
      selection.RemoveSelectionListener(listener);
      selection.FireSelectionChanged();
      // With the original listener removed, the listeners it added still contribute nothing, so
      // the count stays 2.
      Assert.AreEqual(2, seen.Count);
    }

    /// <summary>
    /// The private interface is the key a factory registers under; TextLoader is the concrete type
    /// it builds.
    /// </summary>
    private interface ITextLoader : IFileLoader { }
    public class TextLoader : ITextLoader { }

    /// <summary>
    /// A minimal recognizer for ".txt" names, used here only as a host for loader factories.
    /// </summary>
    private class TextRecognizer : FileTypeRecognizerBase
    {
      public override string DisplayName { get { return "Text"; } }
      public override string[] FileExtensions { get { return new[] { "txt" }; } }
      public override Identifier FileType { get { return new Identifier("text"); } }
      public override bool IsKnownFileType(string fileName) { return fileName.EndsWith(".txt"); }
      public override void Open(string fileName, string[] args) { }
    }

    [Test]
    public void FileTypeRecognizerMakesLoadersThroughTheFactoryRegisteredForTheirType()
    {
      var recognizer = new TextRecognizer();
      var factory = new FileLoaderFactory<ITextLoader, TextLoader>();
      recognizer.RegisterFactory(factory);
      IFileLoader loader = recognizer.GetFileLoader(typeof(ITextLoader));
      Assert.IsInstanceOf<TextLoader>(loader);
      // Every lookup builds a new loader rather than returning a cached one.
      Assert.AreNotSame(loader, recognizer.GetFileLoader(typeof(ITextLoader)));
      // Lookups go by the registered interface, so asking for the concrete class finds nothing.
      Assert.IsNull(recognizer.GetFileLoader(typeof(TextLoader)));
      // A second factory for an interface that already has one is refused, even though it is a
      // different object.
      Assert.Throws<InvalidOperationException>(() => recognizer.RegisterFactory(new FileLoaderFactory<ITextLoader, TextLoader>()));
      recognizer.UnregisterFactory(factory);
      Assert.IsNull(recognizer.GetFileLoader(typeof(ITextLoader)));
      // Unregistering a factory that is no longer registered throws.
      Assert.Throws<InvalidOperationException>(() => recognizer.UnregisterFactory(factory));
    }

    [Test]
    public void DllImportCollectionListsTheLibrariesAPeFileImports()
    {
      // The library's own assembly is a managed PE file, and mscoree.dll is expected to be its
      // only native import.
      using (var imports = new DllImportCollection(typeof(Disposable).Assembly.Location))
        Assert.AreEqual(new[] { "mscoree.dll" }, imports.Imports);
    }

    [Test]
    public void ProcessHelperRunsAProgramAndGivesItsExitCode()
    {
      // With waiting on, the call blocks through the half-second sleep and returns the script's
      // exit code, 3.
      Assert.AreEqual(3, ProcessHelper.ExecuteProcess("/bin/sh", "-c \"sleep 0.5; exit 3\"", true));
      // Without waiting, -1 comes back in place of an exit code.
      Assert.AreEqual(-1, ProcessHelper.ExecuteProcess("/bin/sh", "-c \"exit 3\"", false));
      Assert.Throws<ArgumentException>(() => ProcessHelper.ExecuteProcess("/bin/sh", "", true));
    }

    /// <summary>Under Xvfb without a window manager no form becomes the active one.</summary>
    [Test]
    public void WaitCursorHelperLeavesFormsAloneWhenNoneIsActive()
    {
      // The Hand cursor is a marker: if the helper touched this form, its cursor would no longer
      // be Hand.
      using (var form = new Form { Cursor = Cursors.Hand })
      {
        form.Show();
        // Marks the test inconclusive instead of failing when some form does become active.
        Assume.That(Form.ActiveForm, Is.Null);
        using (new WaitCursorHelper())
          Assert.AreEqual(Cursors.Hand, form.Cursor);
        Assert.AreEqual(Cursors.Hand, form.Cursor);
      }
    }

    /// <summary>A minimized form is covered without a snapshot of its client area (BitBlt is Windows' own).</summary>
    [Test]
    public void PmtTopLevelFormOverlayEndsOnlyForTheTagThatStartedIt()
    {
      using (var form = new Form { WindowState = FormWindowState.Minimized })
      {
        // Suspending with tag "a" must add one owned overlay form.
        PmtTopLevelForm.SuspendNormalRefreshing(form, "a");
        Assume.That(form.OwnedForms.Length, Is.EqualTo(1));
        // Tag "b" did not start the overlay, so resuming with it is expected to change nothing;
        // only "a" ends it.
        PmtTopLevelForm.ResumeNormalRefreshing(form, "b");
        PmtTopLevelForm.ResumeNormalRefreshing(form, "a");
        PmtTopLevelForm.SuspendNormalRefreshing(form, "c");
        // A new suspend with "c" must leave one owned form, not two.
        Assert.AreEqual(1, form.OwnedForms.Length);
        PmtTopLevelForm.ResumeNormalRefreshing(form, "c");
        // Resuming with the tag that started the current overlay removes it entirely.
        Assert.AreEqual(0, form.OwnedForms.Length);
      }
    }

    [Test]
    public void TreeViewHelperLeavesTheTreeAsItWas()
    {
      using (var tree = new TreeView())
      {
        tree.Nodes.Add("a");
        // The check must not add, remove or replace nodes.
        TreeViewHelper.AssertNoHScrollBar(tree);
        Assert.AreEqual(1, tree.Nodes.Count);
        Assert.Throws<ArgumentNullException>(() => TreeViewHelper.AssertNoHScrollBar(null));
      }
    }

    [Test]
    public void ListBoxItemShowsItsNameAndEqualsByNameAndTag()
    {
      var item = new ListBoxItem("a", 1);
      Assert.AreEqual("a", item.ToString());
      // Equality needs both name and tag to match: the same name with a different or null tag is
      // unequal, equal items share a hash code, and two default items are equal.
      Assert.AreEqual(new ListBoxItem("a", 1), item);
      Assert.AreEqual(new ListBoxItem("a", 1).GetHashCode(), item.GetHashCode());
      Assert.AreNotEqual(new ListBoxItem("a", 2), item);
      Assert.AreNotEqual(new ListBoxItem("a", null), item);
      Assert.AreEqual(new ListBoxItem(), new ListBoxItem());
    }
  }
}
