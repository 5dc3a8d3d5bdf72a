// Stand-in for the CAD host's built-in actions that the add-in runs by name:
//   EplApiModuleAction           "register" = assembly path: registers its actions, verifications and
//                                message kinds
//   XGedStartInteractionAction   "Name" = "XMIaInsertMacro", "filename" = macro file: places the macro
//                                on the open page (a macro is a file of the project format with root
//                                <macro> holding <function> and <connection> elements; its ids are
//                                renumbered after the project's highest id)
//   XMsgActionStartVerification  runs every registered verification over the open project's functions
//   backup                       copies the project file PROJECTNAME to DESTINATIONPATH\ARCHIVENAME
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.EServices;
using Quadato.EplApi.HEServices;

namespace Quadato.EplApi.ApplicationFramework
{
    internal static class HostActions
    {
        /// <summary>The verifications registered by EplApiModuleAction, by name.</summary>
        internal static readonly Dictionary<string, IVerification> Verifications = new Dictionary<string, IVerification>();

        /// <summary>The message kinds registered by EplApiModuleAction, by "region.id": their creator and classification.</summary>
        internal static readonly Dictionary<string, string> Messages = new Dictionary<string, string>();

        internal static Func<ActionCallingContext, bool> Find(string name)
        {
            switch (name)
            {
                case "EplApiModuleAction": return RegisterModule;
                case "XGedStartInteractionAction": return InsertMacro;
                case "XMsgActionStartVerification": return StartVerification;
                case "backup": return Backup;
                default: return null;
            }
        }

        private static string Parameter(ActionCallingContext ctx, string name)
        {
            string value = null;
            ctx.GetParameter(name, ref value);
            return value;
        }

        private static bool RegisterModule(ActionCallingContext ctx)
        {
            var assembly = Assembly.LoadFrom(Parameter(ctx, "register"));
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                if (typeof(IEplAction).IsAssignableFrom(type))
                {
                    ActionManager.Register((IEplAction)Activator.CreateInstance(type));
                }
                if (typeof(IVerification).IsAssignableFrom(type))
                {
                    var verification = (IVerification)Activator.CreateInstance(type);
                    string name = null;
                    int ordinal = 0;
                    verification.OnRegister(ref name, ref ordinal);
                    Verifications[name] = verification;
                }
                if (typeof(IMessage).IsAssignableFrom(type))
                {
                    string creator = null;
                    var region = IMessage.Region.Externals;
                    int id = 0, ordinal = 0;
                    var classification = IMessage.Classification.Error;
                    ((IMessage)Activator.CreateInstance(type)).OnRegister(ref creator, ref region, ref id, ref classification, ref ordinal);
                    Messages[(int)region + "." + id] = creator + " (" + classification + ")";
                }
            }
            return true;
        }

        private static bool InsertMacro(ActionCallingContext ctx)
        {
            var selection = new SelectionSet();
            var project = selection.GetCurrentProject(false);
            var pages = selection.GetSelectedPages();
            if (Parameter(ctx, "Name") != "XMIaInsertMacro" || project == null || pages.Length == 0) return false;

            var macro = XDocument.Load(Parameter(ctx, "filename")).Root;
            int offset = project.Document.Root.Descendants().Select(e => (int?)e.Attribute("id") ?? 0).DefaultIfEmpty(0).Max();
            foreach (var attribute in macro.Descendants().Attributes()
                         .Where(a => new[] { "id", "parent", "start", "end", "cable", "shieldings" }.Contains(a.Name.LocalName)))
            {
                attribute.Value = string.Join(" ", attribute.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                                                        .Select(id => (int.Parse(id) + offset).ToString()));
            }
            pages[0].Element.Add(macro.Elements("function"));
            project.Document.Root.Add(macro.Elements("connection"));
            project.Load();
            return true;
        }

        private static bool StartVerification(ActionCallingContext ctx)
        {
            var project = new SelectionSet().GetCurrentProject(false);
            if (project == null) return false;
            foreach (var verification in Verifications.Values)
            {
                verification.OnStartInspection(false);
                foreach (var function in project.Functions.ToArray())
                {
                    verification.Execute(function);
                }
                verification.OnEndInspection();
            }
            return true;
        }

        private static bool Backup(ActionCallingContext ctx)
        {
            string project = Parameter(ctx, "PROJECTNAME");
            if (project == null || !File.Exists(project)) return false;
            File.Copy(project, Path.Combine(Parameter(ctx, "DESTINATIONPATH"), Parameter(ctx, "ARCHIVENAME")), true);
            return true;
        }
    }
}
