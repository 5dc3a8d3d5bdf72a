/*
 * Tests P8Service against a small project that SetUp writes to a uniquely named temporary XML file
 * for each test. The project holds one cable with a configuration value, a material number and an
 * article with an outer diameter, a plug strip with a plug, a general device, and a connection
 * whose definition point belongs to the cable. Each test opens the file through ProjectManager,
 * calls the service and checks what it returns, including what survives closing and reopening the
 * project. TearDown clears the selection and deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quadato.EplApi;
using Quadato.EplApi.Base;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using Quadato.EplApi.EServices;
using Quadato.EplApi.HEServices;
using Quadato.QuariLio.QuickPin.Infrastructure;
using FunctionProperty = Quadato.EplApi.DataModel.Properties.Function;

namespace Quadato.QuariLio.QuickPin.Tests
{
    [TestFixture]
    public class P8ServiceTests
    {
        /// <summary>
        /// The cable (10) and the plug (21) share 'cfg-1' in property 40243, which the service
        /// reads back as the configuration id. On the definition point, 40243 holds 2, which is
        /// read back as the connection definition index. The article's diameter uses a decimal
        /// comma.
        /// </summary>
        private const string ProjectXml =
            @"<project number='4'>
                <page id='1' name='=A1/1'>
                  <function id='10' category='Cable'>
                    <property name='40243'>cfg-1</property>
                    <property name='FUNC_SUPPLEMENTARYFIELD' index='1'>MAT-1</property>
                    <article partnr='TALSANIA.4711'><property name='ARTICLE_OUTERDIAMETER'>7,25</property></article>
                  </function>
                  <function id='20' category='PlugStrip'/>
                  <function id='21' category='Plug' parent='20'><property name='40243'>cfg-1</property><pin id='22'/></function>
                  <function id='30' category='General'><pin id='31'/></function>
                </page>
                <connection id='40' start='22' end='31'>
                  <defpoint id='41' cable='10'><property name='40243'>2</property></defpoint>
                </connection>
              </project>";

        private string _file;
        private readonly P8Service _service = new P8Service();

        [SetUp]
        public void SetUp()
        {
            // A GUID in the name keeps runs from colliding with each other or with files left
            // behind.
            _file = Path.Combine(Path.GetTempPath(), "qp-project-" + Guid.NewGuid() + ".xml");
            File.WriteAllText(_file, ProjectXml);
        }

        [TearDown]
        public void TearDown()
        {
            // Called with no objects so that a selection made by a test does not carry into the
            // next one.
            SelectionSet.Select();
            File.Delete(_file);
        }

        private static Cable CableOf(Project project)
        {
            // The first function of category Cable; this project has exactly one.
            return (Cable)new DMObjectsFinder(project).GetFunctions(new FunctionsFilter { Category = Function.Enums.Category.Cable })[0];
        }

        [Test]
        public void TheAddInsPropertiesOfACableAreReadWrittenAndKeptInTheProject()
        {
            var project = new ProjectManager().OpenProject(_file);
            var cable = CableOf(project);

            Assert.AreEqual("cfg-1", _service.GetTalsaniaConfigurationId(cable));
            Assert.AreEqual("MAT-1", _service.GetTalsaniaMaterialNumber(cable));
            // Missing synchronization data reads as an empty string, not null.
            Assert.AreEqual("", _service.GetSynchronizationData(cable));
            _service.SetSynchronizationData(cable, "SideA=K1@SideB=");
            // Closing saves the value into the file; the reopened project must return it.
            project.Close();

            project = new ProjectManager().OpenProject(_file);
            cable = CableOf(project);
            Assert.AreEqual("SideA=K1@SideB=", _service.GetSynchronizationData(cable));
            // GetOpenedProject returns the project that was just opened.
            Assert.AreSame(project, _service.GetOpenedProject());

            // After removal the configuration id reads as null, while the synchronization data
            // still reads as an empty string.
            _service.RemoveTalsaniaMetadataFromCable(cable);
            Assert.IsNull(_service.GetTalsaniaConfigurationId(cable));
            Assert.AreEqual("", _service.GetSynchronizationData(cable));
            // Any argument that is not a cable throws ArgumentException.
            Assert.Throws<ArgumentException>(() => _service.GetSynchronizationData("not a cable"));
        }

        [Test]
        public void TheOuterDiameterComesFromTheCableElseItsArticleElseZero()
        {
            var cable = CableOf(new ProjectManager().OpenProject(_file));
            // The article's "7,25" comes back with a decimal point: "7.25".
            Assert.AreEqual("7.25", _service.GetCableOuterDiameter(cable));

            // A value in the cable's own property 40245 wins over the article's value: "12,5"
            // gives "12.5".
            cable.Properties[(FunctionProperty)40245].SetString("12,5", ISOCode.Language.L___);
            Assert.AreEqual("12.5", _service.GetCableOuterDiameter(cable));

            // With both the cable's value and the article's value empty, the result is "0".
            cable.Properties[(FunctionProperty)40245].SetString("", ISOCode.Language.L___);
            cable.ArticleReferences[0].Article.Properties.ARTICLE_OUTERDIAMETER.SetString("", ISOCode.Language.L___);
            Assert.AreEqual("0", _service.GetCableOuterDiameter(cable));
        }

        [Test]
        public void TheSelectedCableIsFoundThroughAConfiguredDeviceAndItsConnections()
        {
            var project = new ProjectManager().OpenProject(_file);
            var finder = new DMObjectsFinder(project);
            var plug = finder.GetFunctions(new FunctionsFilter { Category = Function.Enums.Category.Plug })[0];
            var point = finder.GetConnections(new ConnectionsFilter())[0].ConnectionDefPoints[0];

            // Nothing is selected after SetUp and the previous TearDown.
            Assert.IsFalse(_service.SomeSchemeElementsAreSelected());
            // Selecting the plug leads to the cable: the plug's pin 22 starts connection 40, whose
            // definition point names cable 10, and plug and cable share cfg-1.
            SelectionSet.Select(plug);
            Assert.IsTrue(_service.SomeSchemeElementsAreSelected());
            Assert.AreEqual(CableOf(project), _service.GetSelectedTalsaniaCable());
            Assert.IsTrue(_service.IsProjectPageOpened());

            // The definition point holds index 2; after its property is emptied, reading the index
            // throws InvalidOperationException.
            Assert.IsTrue(_service.IsConnectionDefinitionIndexAvailable(point));
            Assert.AreEqual(2, _service.GetConnectionDefinitionIndex(point));
            point.Properties[(FunctionProperty)40243].SetString("", ISOCode.Language.L___);
            Assert.Throws<InvalidOperationException>(() => _service.GetConnectionDefinitionIndex(point));
        }

        [Test]
        public void MessagesArePrintedCountedAndClearedByTheirId()
        {
            var project = new ProjectManager().OpenProject(_file);
            var cable = CableOf(project);

            // Message ids 444 and 445 are printed for the same cable.
            _service.PrintConsoleMessage(project, 444, "differs", cable);
            _service.PrintConsoleMessage(project, 445, "not synchronized", cable);
            // While SuppressConsoleMessages is true, a request is counted but writes no message,
            // so there are 3 requests and only 2 messages.
            _service.SuppressConsoleMessages = true;
            _service.PrintConsoleMessage(project, 444, "suppressed", cable);
            Assert.AreEqual(3, _service.PrintMessageRequestesCount);
            Assert.AreEqual(2, new PrjMessagesCollection(project).Count());

            // Clearing by id 444 removes only those messages; the one with id 445 remains, in
            // group 999.
            _service.ClearConsoleMessages(project, 444);
            var left = new PrjMessagesCollection(project).Single();
            Assert.AreEqual(445, left.GetId());
            Assert.AreEqual((IMessage.Region)999, left.GetGroup());
        }

        [Test]
        public void TheQuickPinSchemeIsTheLastUsedOneOfTheProjectsVerificationSettings()
        {
            var project = new ProjectManager().OpenProject(_file);
            // The answer comes from the host setting that records the last used verification
            // scheme: only the value "QuickPin" gives true.
            HostSettings.Set("5.XEsInspectionGui.Scheme_Verifications.LastUsed", "Other");
            Assert.IsFalse(_service.WasQuickPinSchemaSelected(project));
            HostSettings.Set("5.XEsInspectionGui.Scheme_Verifications.LastUsed", "QuickPin");
            Assert.IsTrue(_service.WasQuickPinSchemaSelected(project));
        }
    }
}
