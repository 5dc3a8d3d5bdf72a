// Stand-in for the CAD host's checks and project messages. A verification is registered by
// EplApiModuleAction and run by XMsgActionStartVerification (HostActions); the messages are
// <message region=".." id=".." object="..">text</message> elements of the project (see Project.cs).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Quadato.EplApi.DataModel;

namespace Quadato.EplApi.EServices
{
    /// <summary>A project check: it starts an inspection, checks each object and ends it.</summary>
    public interface IVerification
    {
        void OnRegister(ref string strName, ref int iOrdinal);
        void OnStartInspection(bool bOnline);
        void Execute(StorableObject storableObject);
        void OnEndInspection();
    }

    /// <summary>A message kind that a check prints.</summary>
    public interface IMessage
    {
        enum Region
        {
            Externals = 30,
        }

        enum Classification
        {
            Error,
            Warning,
            Information,
        }

        void OnRegister(ref string strCreator, ref Region eRegion, ref int iMessageId, ref Classification eClassification, ref int iOrdinal);
        string GetMessageText();
        void DoHelp();
    }

    public class MessageManager
    {
        /// <summary>Adds a message about the object to the project's messages.</summary>
        public void AddMessage(Project project, IMessage.Region region, int messageId, string text, StorableObject storableObject,
                               bool placeHolder, StorableObject placedObject, string additionalInfo)
        {
            project.Element.Add(new XElement("message",
                new XAttribute("region", (int)region),
                new XAttribute("id", messageId),
                new XAttribute("object", (string)storableObject.Element.Attribute("id") ?? ""),
                text));
        }
    }

    public class BaseProjectMessage
    {
        internal BaseProjectMessage(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; private set; }

        public IMessage.Region GetGroup()
        {
            return (IMessage.Region)(int)Element.Attribute("region");
        }

        public int GetId()
        {
            return (int)Element.Attribute("id");
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1} (object {2}): {3}",
                (int)GetGroup(), GetId(), (string)Element.Attribute("object"), Element.Value);
        }
    }

    /// <summary>The messages of a project.</summary>
    public class PrjMessagesCollection : IEnumerable<BaseProjectMessage>
    {
        private readonly Project _project;

        public PrjMessagesCollection(Project project)
        {
            _project = project;
        }

        public void Remove(BaseProjectMessage message)
        {
            message.Element.Remove();
        }

        public IEnumerator<BaseProjectMessage> GetEnumerator()
        {
            return _project.Element.Elements("message").Select(e => new BaseProjectMessage(e)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
