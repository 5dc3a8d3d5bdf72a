/*
 * Gives ActiveRecord entities custom binary serialization by reflection. GetObjectData and the
 * serialization constructor build the same field-to-property map from the entity's own type. Each
 * private field whose name starts with an underscore is paired with the public property of the
 * same name, capitalized. Values are written by reading the property and read back by setting the
 * field. List fields are stored as a count plus one entry per element, and they come back as an
 * ArrayList.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings
{
    public class CopyableActiveRecord<T>
        : ActiveRecordBase<T>, ISerializable where T : CopyableActiveRecord<T>
    {
        /// <summary>
        /// The type whose fields are serialized; it is set from outside or worked out on first use,
        /// and it is null in a newly deserialized instance until GetFieldToProperty runs.
        /// </summary>
        private Type _typeFromWhichTheSerializationStarts = null;

        public virtual void SetTypeFromWhichTheSerializationStarts(Type type)
        {
            _typeFromWhichTheSerializationStarts = type;
        }

        /// <summary>
        /// Runs when a derived type's serialization constructor chains here; each field paired with
        /// a property is restored straight into the field, bypassing the setter.
        /// </summary>
        public CopyableActiveRecord(SerializationInfo info, StreamingContext context)
        {
            Dictionary<FieldInfo, PropertyInfo> fieldToProperty = GetFieldToProperty();
            foreach (var pair in fieldToProperty)
            {
                FieldInfo fieldInfo = pair.Key;
                // A field whose type is or implements IList is read back element by element.
                if (typeof(IList).IsAssignableFrom(fieldInfo.FieldType))
                    retrieveArrayField(fieldInfo, info);
                else
                    retrieveSimpleField(fieldInfo, info);
            }
        }

        protected CopyableActiveRecord()
            : base()
        {
        }

        private void retrieveArrayField(FieldInfo field, SerializationInfo info)
        {
            ArrayList list = new ArrayList();
            string countName = getArrayFieldCountName(field);
            // The count entry is read first; a list stored as null was written with count 0 and
            // comes back as an empty ArrayList.
            int count = info.GetInt32(countName);
            for (int i = 0; i < count; i++)
            {
                string elementName = getArrayFieldElementName(field, i);
                object value = info.GetValue(elementName, typeof(object));
                list.Add(value);
            }
            field.SetValue(this, list);
        }

        private void retrieveSimpleField(FieldInfo field, SerializationInfo info)
        {
            field.SetValue(this, info.GetValue(field.Name, field.FieldType));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Dictionary<FieldInfo, PropertyInfo> fieldToProperty = GetFieldToProperty();
            foreach (var pair in fieldToProperty)
            {
                FieldInfo fieldInfo = pair.Key;
                // Reads through the property, not the field, so an overriding getter supplies the
                // value.
                object value = pair.Value.GetValue(this, null);
                if (typeof(IList).IsAssignableFrom(fieldInfo.FieldType))
                    storeArrayField(fieldInfo, (IList)value, info, context);
                else
                    storeSimpleField(fieldInfo, value, info, context);
            }
        }

        private static void storeSimpleField(FieldInfo fieldInfo, object value, SerializationInfo info, StreamingContext context)
        {
            info.AddValue(fieldInfo.Name, value);
        }

        private static void storeArrayField(FieldInfo fieldInfo, IList list, SerializationInfo info, StreamingContext context)
        {
            // A null list is written with count 0, so deserializing always finds a count entry.
            if (list == null)
                list = new ArrayList();
            string countArrayName = getArrayFieldCountName(fieldInfo);
            info.AddValue(countArrayName, list.Count);
            for (int index = 0; index < list.Count; index++)
            {
                object element = list[index];
                string arrayFieldElementName = getArrayFieldElementName(fieldInfo, index);
                info.AddValue(arrayFieldElementName, element);
            }
        }

        private static string getArrayFieldElementName(FieldInfo fieldInfo, int index)
        {
            // For field _connectionBlocks, element 2 is stored as "_connectionBlocks_2", and the
            // count as "_connectionBlocks_count".
            return string.Format("{0}_{1}", fieldInfo.Name, index);
        }

        private static string getArrayFieldCountName(FieldInfo fieldInfo)
        {
            return string.Format("{0}_count", fieldInfo.Name);
        }

        private Dictionary<FieldInfo, PropertyInfo> GetFieldToProperty()
        {
            //Klasa nie zawsze jest typem .GetType()
            if (_typeFromWhichTheSerializationStarts == null)
                _typeFromWhichTheSerializationStarts = getNonNHibernateProxyType();


            Dictionary<FieldInfo, PropertyInfo> fieldToProperty = new Dictionary<FieldInfo, PropertyInfo>();

            // Only non-public instance fields visible on this type are returned; private fields
            // declared in its base classes are not.
            FieldInfo[] fields = _typeFromWhichTheSerializationStarts.GetFields(
                BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (FieldInfo field in fields)
            {
                string fieldName = field.Name;
                // Fields without a leading underscore are skipped, as is any field whose derived
                // name finds no public property.
                if (fieldName[0] != '_')
                    continue;

                // Drops the underscore and uppercases the first letter, so _idCasing becomes
                // IdCasing.
                string propertyName = fieldName.Substring(1);
                propertyName
                    = propertyName[0].ToString().ToUpper()
                    + propertyName.Substring(1);

                PropertyInfo property
                    = _typeFromWhichTheSerializationStarts.GetProperty(propertyName);

                if (property == null)
                    continue;

                fieldToProperty[field] = property;
            }

            return fieldToProperty;
        }

        private Type getNonNHibernateProxyType()
        {
            // Walks up from the runtime type to the first type that has a namespace, passing over
            // generated classes without one; if none has a namespace, the runtime type is used.
            Type type = GetType();
            while (type != null)
            {
                if (!string.IsNullOrEmpty(type.Namespace))
                    break;

                type = type.BaseType;
            }

            return type == null ? GetType() : type;
        }
    }
}
