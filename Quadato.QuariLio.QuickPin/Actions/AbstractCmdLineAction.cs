using System;
using Quadato.EplApi.ApplicationFramework;
using Quadato.EplApi.Base;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Resources;

namespace Quadato.QuariLio.QuickPin.Actions
{
    /// <summary>
    /// Abstract action used in execution from QuadaTo's CMD KSRrunSilent.bat.
    /// Inherits from <see cref="AbstractP8Action"/>.
    /// </summary>
    public abstract class AbstractCmdLineAction : AbstractP8Action
    {
        /// <summary>
        /// Gets full name of an action (name with `.Action` suffix) which should be executed
        /// after a project has been opened.
        /// </summary>
        protected abstract string GuiActionName { get; }

        protected override bool OnExecute(ActionCallingContext ctx)
        {
            // Short-circuit: the follow-up action runs only when the project opened successfully.
            return openProject(ctx) && executeInternalAction(ctx);
        }

        /// <summary>
        /// Opens a project specified as a parameter of <paramref name="ctx"/>.
        /// </summary>
        /// <param name="ctx"> A context with name of an action which should be executed after a project is opened.
        /// Context must contain parameter <c>project</c>(this parameter is specified in KSRrunSilent.bat).
        /// <c>Project</c> is expected to be full path to *.elk file.
        /// </param>
        /// <returns><c>true</c> if a project is opened, <c>false</c> in case of any failure.</returns>
        private static bool openProject(ActionCallingContext ctx)
        {
            // Stays empty when no "project" parameter is passed, which the empty check below
            // catches.
            var projectName = "";
            // get a project name from parameters of this action.
            foreach (var callParamName in ctx.GetParameters())
            {
                // Only the first "project" parameter is read; later duplicates are ignored.
                if (callParamName == "project")
                {
                    ctx.GetParameter("project", ref projectName);
                    break;
                }
            }

            if (String.IsNullOrEmpty(projectName))
            {
                // The message always names "QuickPinVerification", even when the cleanup command
                // is running.
                printMessage(string.Format(StringDefinitions.CONSOLEMESSAGE_NO_PROJECT_NAME_SUPPLIED,
                    "QuickPinVerification"));
                return false;
            }

            // form a path to a project
            string projectListPath = new Quadato.EplApi.Base.Settings().GetExpandedStringSetting(
                "USER.TrDMProject.Masterdata.Pathnames.Projects", 0);
            // The value is appended to the configured projects folder, so it must be relative to
            // that folder. For example "Plant\Line1.elk" becomes "<projects
            // folder>\Plant\Line1.elk".
            var projectPath = projectListPath + "\\" + projectName;

            var projectManager = new Quadato.EplApi.DataModel.ProjectManager();

            // A null project means opening failed; it is reported on the console, not by a dialog.
            var project = projectManager.OpenProject(projectPath);
            if (project == null)
            {
                printMessage(
                    string.Format(StringDefinitions.CONSOLEMESSAGE_PROJECT_CANNOT_BE_OPENED,
                        projectPath));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prints message in a console.
        /// </summary>
        /// <param name="message">Message to be printed.</param>
        private static void printMessage(string message)
        {
            // All console messages from these actions go out at warning level.
            P8Service.PrintConsoleMessage(message, MessageLevel.Warning);
        }

        /// <summary>
        /// Executes an internal P8 action calling internal logic.
        /// This action is parametrized with separate parameters: 
        /// /project - path to a project
        /// /QuickPinVerification or other action name.
        /// </summary>
        /// <param name="context">params</param>
        private bool executeInternalAction(ActionCallingContext context)
        {
            // The name is resolved at run time; a typo in a subclass only shows up as the "action
            // not found" message.
            string actionName = GuiActionName;
            var actionManager = new ActionManager();
            var action = actionManager.FindAction(actionName);
            if (action == null)
            {
                printMessage(
                    string.Format(StringDefinitions.CONSOLEMESSAGE_ACTION_NOT_FOUND,
                    actionName));
                return false;
            }

            // The same context, still holding the "project" parameter, is passed on. For the
            // cleanup action a non-zero parameter count means the project stays open during
            // backup.
            return action.Execute(context);
        }
    }
}
