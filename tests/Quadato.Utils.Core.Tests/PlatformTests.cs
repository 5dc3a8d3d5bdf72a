/*
 * Tests utility classes that work through the platform's process-wide singletons: the model
 * manager, the published service registry, the snap-in hosting engine with its user and common
 * configurations, and the image lists. Because the hosting engine is a shared singleton, tests
 * reuse SnapInHostingEngine.Instance when one exists and create it only otherwise. Within each
 * test, the order of calls is what the expected call lists check, so reordering steps changes the
 * expected results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using NUnit.Framework;
using Quadato.Api.Core;
using Quadato.Api.Core.Actions;
using Quadato.Api.Core.Commandline;
using Quadato.Api.Core.Gui;
using Quadato.Api.Core.Model;
using Quadato.Api.Core.Settings;
using Quadato.Utils.Core.Model;
using Quadato.Utils.Core.Resources;
using Quadato.Utils.Core.Services;
using Quadato.Utils.Core.Settings;
using Quadato.Utils.Core.SnapIns;
using Razor.SnapIns;
using static Quadato.Utils.Core.Tests.Platform;

namespace Quadato.Utils.Core.Tests
{
  [TestFixture]
  public class PlatformTests
  {
    /// <summary>
    /// Records before, active and closed notifications by model name, and cancels closing for any
    /// model named "keep".
    /// </summary>
    private class Listener : ModelManagerListener<TestModel>
    {
      public readonly List<string> Calls = new List<string>();
      /// <summary>
      /// The null-conditional turns a null model into "before " with a trailing space, which is how
      /// the switch to OtherModel shows up.
      /// </summary>
      protected override void OnBeforeActiveModelChanged(TestModel model) { Calls.Add("before " + model?.Name); }
      protected override void OnActiveModelChanged(TestModel model) { Calls.Add("active " + model?.Name); }
      protected override void OnModelClosing(TestModel model, CancelEventArgs e) { e.Cancel = model.Name == "keep"; }
      protected override void OnModelClosed(TestModel model) { Calls.Add("closed " + model.Name); }
    }

    private class OtherModel : IModel
    {
      public string Name { get { return "other"; } }
      public bool SupportsTransaction { get { return false; } }
    }

    [Test]
    public void ModelManagerListenerHearsTheModelManagerUntilDisposed()
    {
      var listener = new Listener();
      var model = new TestModel("m");
      Goliat.ModelManager.ActiveModel = model;
      // A model that is not a TestModel reaches the listener as null, giving the entries "before "
      // and "active ".
      Goliat.ModelManager.ActiveModel = new OtherModel();
      // The listener cancels closing "keep", so CloseModel returns false and no "closed keep"
      // entry appears.
      Assert.IsFalse(Goliat.ModelManager.CloseModel(new TestModel("keep")));
      Assert.IsTrue(Goliat.ModelManager.CloseModel(model));
      listener.Dispose();
      // After disposal the listener hears nothing more, so this switch adds no entries.
      Goliat.ModelManager.ActiveModel = model;
      Assert.AreEqual(new[] { "before m", "active m", "before ", "active ", "closed m" }, listener.Calls);
    }

    private interface ICounter { int Next(); }

    /// <summary>
    /// Each Next returns one more than the last, so the numbers in the call lists show the order in
    /// which requesters were started and stopped.
    /// </summary>
    private class Counter : ICounter
    {
      private int _count;
      public int Next() { return ++_count; }
    }

    private class CounterRequester : ServiceRequester<ICounter>
    {
      public CounterRequester() { }
      /// <summary>
      /// Binds the requester to a context object; a service published for the null context is
      /// expected not to reach it.
      /// </summary>
      public CounterRequester(object context) : base(context) { }
      public readonly List<string> Calls = new List<string>();
      public ICounter Current { get { return Service; } }
      protected override void OnServiceStarted() { Calls.Add("started " + Service.Next()); }
      protected override void OnBeforeServiceStopped() { Calls.Add("stopping " + Service.Next()); }
    }

    [Test]
    public void ServiceRequesterGetsThePublishedServiceUntilItStopsOrIsDisposed()
    {
      // Created before anything is published, yet expected to start once the service appears.
      var early = new CounterRequester();
      var service = new Counter();
      // Publishing starts the waiting early requester, taking 1; late is created with the service
      // already present and takes 2.
      Application.PublishService(typeof(ICounter), new SingletonServiceProvider(service), null);
      var late = new CounterRequester();
      var bound = new CounterRequester(this);
      Assert.AreSame(service, late.Current);
      Assert.IsNull(bound.Current);
      Assert.AreSame(service, Goliat.GetService(typeof(ICounter), null));
      // Disposing late stops it, taking 3; unpublishing then stops early, taking 4.
      late.Dispose();
      Application.UnpublishService(typeof(ICounter), null);
      Assert.IsNull(early.Current);
      Assert.AreEqual(new[] { "started 1", "stopping 4" }, early.Calls);
      Assert.AreEqual(new[] { "started 2", "stopping 3" }, late.Calls);
      Assert.Throws<ArgumentNullException>(() => new SingletonServiceProvider(null));
      early.Dispose();
      bound.Dispose();
    }

    /// <summary>
    /// One empty object stands in for all three managers the snap-in registers with.
    /// </summary>
    private class Managers : IActionManager, IContextManager, ICmdlineActionManager { }

    private class TestSnapIn : GoliatSnapIn
    {
      public readonly List<string> Calls = new List<string>();
      /// <summary>
      /// Each register override records whether it got a non-null manager, so the list shows both
      /// the order of calls and that the application's managers arrived.
      /// </summary>
      protected override void RegisterActions(IActionManager manager) { Calls.Add("actions " + (manager != null)); }
      protected override void RegisterGuiManagers(IContextManager manager) { Calls.Add("gui " + (manager != null)); }
      protected override void RegisterCommandlineActions(ICmdlineActionManager manager) { Calls.Add("cmdline " + (manager != null)); }
      protected override void UnregisterActions(IActionManager manager) { Calls.Add("-actions"); }
      protected override void UnregisterGuiManagers(IContextManager manager) { Calls.Add("-gui"); }
      protected override void UnregisterCommandlineActions(ICmdlineActionManager manager) { Calls.Add("-cmdline"); }
      protected override void ReadLocalUserOptionsSnapIn(object sender, EventArgs e) { Calls.Add("read"); }
      protected override void WriteLocalUserOptionsSnapIn(object sender, EventArgs e) { Calls.Add("write"); }
    }

    [Test]
    public void GoliatSnapInRegistersWithThePlatformManagersOnStartAndUnregistersOnStop()
    {
      var managers = new Managers();
      Application.ActionManager = managers;
      Application.ContextManager = managers;
      Application.CmdlineActionManager = managers;
      var engine = SnapInHostingEngine.Instance ?? new SnapInHostingEngine();
      var snapIn = new TestSnapIn();
      engine.StartSnapIn(snapIn);
      engine.StopSnapIns();
      // Options are read before registration and written before unregistration. Unregistration
      // runs gui, actions, cmdline, not the reverse of registration.
      Assert.AreEqual(new[] { "read", "actions True", "gui True", "cmdline True", "write", "-gui", "-actions", "-cmdline" }, snapIn.Calls);

      string folder = Path.Combine(Path.GetTempPath(), "utils-images-" + Guid.NewGuid());
      Directory.CreateDirectory(folder);
      new Bitmap(24, 24).Save(Path.Combine(folder, "open.png"));
      // Images are loaded through the application's image folder, here a temp folder holding only
      // open.png.
      Goliat.CustomApplicationInfo.ImageFolder = new DynamicImageFolderIO(folder);
      GoliatSnapIn.RegisterImage("open.png", new Identifier("open"), new Size(24, 24));
      GoliatSnapIn.RegisterImage("missing.png", new Identifier("missing"), new Size(24, 24));
      IIdentifiedImageList images = Goliat.GetImageList(new Size(24, 24));
      // The registered image is expected at index 0 in the 24 by 24 list; the missing file is left
      // out and gives -1.
      Assert.AreEqual(0, images.GetIndex(new Identifier("open")));
      Assert.AreEqual(-1, images.GetIndex(new Identifier("missing")));
    }

    /// <summary>
    /// Secret is hidden with Browsable(false) and Computed has no setter; Reset sets "default", 1
    /// and "s".
    /// </summary>
    public class Options : ISettingsSerializable
    {
      public string Name { get; set; }
      public int Size { get; set; }
      [Browsable(false)] public string Secret { get; set; }
      public string Computed { get { return Name + Size; } }
      public void Reset() { Name = "default"; Size = 1; Secret = "s"; }
    }

    [Test]
    public void OptionIOWritesAndReadsOptionsInTheUserOrCommonConfiguration()
    {
      var engine = SnapInHostingEngine.Instance ?? new SnapInHostingEngine();
      // True selects the local user configuration and false the common one, as the copy from user
      // to common below shows. Category paths may use either slash.
      Assert.IsTrue(OptionIO.WriteOption("Test\\Io", "a", true, 5));
      Assert.IsTrue(OptionIO.WriteOptions("Test/Io", false, new Hashtable { { "b", "x" } }));
      Assert.AreEqual(5, OptionIO.ReadOption("Test\\Io", "a", true));
      Assert.IsNull(OptionIO.ReadOption("Test\\Io", "a", false));
      Assert.IsNull(OptionIO.ReadOption("Test\\None", "a", true));
      Assert.IsFalse(OptionIO.IsCategory("Test\\None", true));
      Assert.IsTrue(OptionIO.IsOption("Test\\Io", "b", false));
      Assert.AreEqual("x", OptionIO.ReadOptions("Test\\Io", false)["b"]);
      OptionIO.CopyConfigurationCategory("Test\\Io", engine.LocalUserConfiguration, engine.CommonConfiguration);
      // Copying the user category adds its "a" to the common category's own "b", giving 2 options.
      Assert.AreEqual(2, OptionIO.ReadOptions("Test\\Io", engine.CommonConfiguration).Count);
      Assert.Throws<ArgumentNullException>(() => OptionIO.WriteOptions(null, "Test", new Hashtable()));
    }

    [Test]
    public void SimpleAndDictionarySettingsKeepObjectsUnderTheirKeys()
    {
      if (SnapInHostingEngine.Instance == null) new SnapInHostingEngine();
      var options = new Options { Name = "n", Size = 4, Secret = "x" };
      // The parent "Test" prefixes the id, giving "Test\\Simple".
      var settings = new SimpleSettings("Simple", new SimpleSettings("Test", true));
      Assert.IsFalse(settings.Exists());
      Assert.IsFalse(new SimpleSettings("Simple", new SimpleSettings("NoParent", true)).Exists());
      Assert.IsTrue(settings.Write(options));
      Assert.AreEqual("Test\\Simple", settings.Id.ToString());
      var read = new Options();
      settings.Read(read);
      // Secret comes back as Reset's "s", not the written "x", and the next line shows it was
      // never stored.
      Assert.AreEqual("n 4 s", read.Name + " " + read.Size + " " + read.Secret);
      Assert.IsNull(OptionIO.ReadOption("Test\\Simple", "Secret", true));
      // A name containing a backslash is refused.
      Assert.Throws<ArgumentException>(() => new SimpleSettings("a\\b", true));
      var installed = new SimpleSettings("Installed", true);
      installed.Install(new Options());
      installed.Read(read);
      // After installing a fresh Options, a read gives the Reset values, "default" and 1.
      Assert.AreEqual("default 1", read.Name + " " + read.Size);

      var dictionary = new DictionarySettings("Dictionary", false);
      // Install stores the Reset values under "one" even though options holds Name "n", as the
      // check on "one" below shows.
      dictionary.Install(options, "one");
      options.Name = "m";
      dictionary.Write(options, "two");
      // Install leaves an existing key alone, so "two" keeps the written "m".
      dictionary.Install(new Options(), "two");
      Assert.AreEqual(new[] { "one", "two" }, dictionary.Keys);
      Assert.AreEqual("default", OptionIO.ReadOption("Dictionary\\one", "Name", false));
      Assert.AreEqual("m", OptionIO.ReadOption("Dictionary\\two", "Name", false));
      Assert.IsTrue(dictionary.Remove("one"));
      Assert.IsFalse(dictionary.Remove("one"));
      Assert.IsFalse(dictionary.IsSettings("one"));
      Assert.IsTrue(dictionary.IsSettings("two"));
    }

    [Test]
    public void FileSystemBrowserRemembersAPathPerBrowseId()
    {
      if (SnapInHostingEngine.Instance == null) new SnapInHostingEngine();
      string folder = Path.GetTempPath();
      // Stores a full path for "export"; ChangeFileName then keeps its folder and swaps the file
      // name, a.csv to b.csv.
      FileSystemBrowser.SetPath("export", Path.Combine(folder, "a.csv"));
      FileSystemBrowser.ChangeFileName("export", "b.csv");
      // An id with no stored path just keeps the bare file name.
      FileSystemBrowser.ChangeFileName("import", "c.csv");
      Assert.AreEqual(Path.Combine(folder, "b.csv"), FileSystemBrowser.GetPath("export"));
      Assert.AreEqual("c.csv", FileSystemBrowser.GetPath("import"));
      Assert.AreEqual("", FileSystemBrowser.GetPath("none"));

      // A path whose folder exists is returned unchanged, while one whose folder is missing has
      // its file name moved into the default folder.
      Assert.AreEqual(Path.Combine(folder, "x.txt"), FileSystemBrowser.GetValidPath(Path.Combine(folder, "x.txt"), "/default"));
      Assert.AreEqual(Path.Combine("/default", "x.txt"), FileSystemBrowser.GetValidPath("/no/such/folder/x.txt", "/default"));
      // With no path, the default folder is returned without its trailing backslash, but a drive
      // root such as "C:\\" keeps its own.
      Assert.AreEqual("C:\\Docs", FileSystemBrowser.GetValidPath("", "C:\\Docs\\"));
      Assert.AreEqual("C:\\", FileSystemBrowser.GetValidPath(null, "C:\\"));
      // A null default folder is refused.
      Assert.Throws<ArgumentException>(() => FileSystemBrowser.GetValidPath("x", null));
    }
  }
}
