/*
 * Loads tables of typed records from XML. XmlSerializer turns the XML into a RawFile: a list of
 * labelled Data groups whose RawStructure items hold name/value RawMember pairs. File<T> then
 * builds one T per raw structure, setting T's public fields by name through reflection. An array
 * field is stored as several members named "field[length:index]"; RawStructure.AddMember writes
 * that form and CreateFromRawFile splits it back into elements. FileWriter serializes a RawFile to
 * disk, GetDumpString renders either form as text, and Sub holds the shared reflection helpers for
 * int, float and bool arrays.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace IdxResCS
{
    /// <summary>
    /// IdxResStructure is a type parameter here, so one class serves both Data&lt;RawStructure&gt;
    /// and groups of user record types.
    /// </summary>
    public class Data<IdxResStructure> : List<IdxResStructure>
    {
        protected string m_dataLabel = string.Empty;

        public Data() { }

        public Data(string dataLanel)
        {
            this.m_dataLabel = dataLanel;
        }

        public string GetDumpString()
        {
            return GetDumpString(-1);
        }

        public string GetDumpString(int dataIndex)
        {
            string label = string.Empty;
            string index = string.Empty;

            // The index is shown only above 0, so group 0 and the parameterless call (-1) print
            // none. With label "Enemy" and index 2 the header is "[Enemy(2)][i]"; with no label it
            // is "[2][i]".
            if (dataIndex > 0) {
                if (this.m_dataLabel == string.Empty) {
                    index = string.Format("{0}", dataIndex);
                } else {
                    index = string.Format("({0})", dataIndex);
                }
            }

            if (this.m_dataLabel != string.Empty || index != string.Empty) {
                label = string.Format("[{0}{1}]", m_dataLabel, index);
            }

            StringBuilder sb = new StringBuilder();
            for (int i =0; i<this.Count; i++) {
                sb.AppendLine(string.Format("{0}[{1}]", label, i));
                sb.AppendLine(Sub.GetStructureDumpString(this[i]));
            }

            return sb.ToString();
        }

        public string dataLabel {
            get {
                return this.m_dataLabel;
            }
        }
    }

    public class File<IdxResStructure> : List<Data<IdxResStructure>>
    {
        /// <summary>
        /// RawFile's implicit public constructor chains to this one.
        /// </summary>
        protected File() { }

        public File(string xmlFileName)
        {
            byte[] bin = null;
            // If the asset is missing or not text, textAsset is null and the next line throws
            // NullReferenceException.
            TextAsset textAsset = Resources.Load(xmlFileName) as TextAsset;
            bin = textAsset.bytes;
            CreateFromXmlBinary(bin);
        }

        public File(byte[] bin)
        {
            CreateFromXmlBinary(bin);
        }

        public File(RawFile raw)
        {
            CreateFromRawFile(raw);
        }

        public void CreateFromXmlBinary(byte[] bin)
        {
            RawFile raw = FileReader.ReadXmlFile(bin);
            CreateFromRawFile(raw);
        }

        private void CreateFromRawFile(RawFile raw)
        {
            Type dataType = typeof(IdxResStructure);

            foreach (Data<RawStructure> rawData in raw) {
                Data<IdxResStructure> data = new Data<IdxResStructure>(rawData.dataLabel);

                foreach (RawStructure rawStructure in rawData) {
                    // The record type needs a public parameterless constructor; fields absent from
                    // the XML keep their defaults.
                    IdxResStructure structure = (IdxResStructure)Activator.CreateInstance(dataType);

                    foreach (RawMember rawMember in rawStructure.members) {
                        if (rawMember.memberName.EndsWith("]")) {
                            // "hp[3:1]" splits on '[', ':' and ']' into {"hp","3","1",""}, so
                            // element 1 is the length and element 2 the index.
                            string[] splitName = rawMember.memberName.Split('[', ':', ']');
                            FieldInfo field = dataType.GetField(splitName[0]);

                            if (field != null) {
                                int index = int.Parse(splitName[2]);
                                int length = int.Parse(splitName[1]);
                                // Each call checks the field type, and only the one matching
                                // int[], float[] or bool[] writes; arrays of any other type are
                                // left unset.
                                Sub.AddArrayMemberCore<int>(field, structure, length, index, rawMember.value);
                                Sub.AddArrayMemberCore<float>(field, structure, length, index, rawMember.value);
                                Sub.AddArrayMemberCore<bool>(field, structure, length, index, rawMember.value);
                            }
                        } else {
                            // Unknown names are skipped. SetValue throws ArgumentException if the
                            // deserialized value's type does not fit the field.
                            FieldInfo field = dataType.GetField(rawMember.memberName);
                            if (field != null) {
                                field.SetValue(structure, rawMember.value);
                            }
                        }
                    }

                    data.Add(structure);
                }

                this.Add(data);
            }
        }

        public string GetDumpString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < this.Count; i++) {
                // The group's position is passed as dataIndex, which controls the header format.
                sb.Append(this[i].GetDumpString(i));
            }

            return sb.ToString();
        }
    }

    public class FileReader
    {
        public static RawFile ReadXmlFile(byte[] bin)
        {
            MemoryStream stream = new MemoryStream(bin);
            XmlSerializer ser = new XmlSerializer(typeof(RawFile));
            XmlReaderSettings settings = new XmlReaderSettings();
            // With no resolver, external resources referenced by the XML are not fetched.
            settings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(stream, settings);
            RawFile newObj = (RawFile)ser.Deserialize(reader);
            reader.Close();
            stream.Close();

            return newObj;
        }
        /// <summary>
        /// xmlファイル→RawFileオブジェクト
        /// </summary>
        /// <param name="xmlFileName">元データのxmlファイル名</param>
        public static RawFile ReadXmlFile(string xmlFileName)
        {
            XmlSerializer ser = new XmlSerializer(typeof(RawFile));
            // A filesystem path rather than a Resources name; FileMode.Open throws if the file is
            // absent.
            FileStream fs = new FileStream(xmlFileName, FileMode.Open);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(fs, settings);
            RawFile newObj = (RawFile)ser.Deserialize(reader);
            reader.Close();
            fs.Close();

            return newObj;
        }

        public static File<IdxResStructure> ReadXmlFile<IdxResStructure>(byte[] bin)
        {
            RawFile raw = ReadXmlFile(bin);
            return new File<IdxResStructure>(raw);
        }

        public static File<IdxResStructure> ReadXmlFile<IdxResStructure>(string xmlFileName)
        {
            RawFile raw = ReadXmlFile(xmlFileName);
            return new File<IdxResStructure>(raw);
        }
    }

    public class FileWriter
    {
        /// <summary>
        /// RawFile→xmlオブジェクト
        /// </summary>
        /// <param name="xmlFileName">出力するxmlファイル名</param>
        /// <param name="raw">データ</param>
        public static void WriteXmlFile(string xmlFileName, RawFile raw)
        {
            XmlSerializer ser = new XmlSerializer(typeof(RawFile));
            // FileMode.Create overwrites an existing file.
            FileStream fs = new FileStream(xmlFileName, System.IO.FileMode.Create);
            ser.Serialize(fs, raw);
            fs.Close();
        }
    }

    public class RawMember
    {
        private string m_memberName;
        private object m_value;

        public RawMember() { }

        public RawMember(string memberName, object value)
        {
            this.m_memberName = memberName;
            this.value = value;
        }

        public string memberName
        {
            get { return m_memberName; }
            set { m_memberName = value; }
        }

        public object value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }

    public class RawStructure
    {
        /// <summary>
        /// members has only a getter; XmlSerializer fills such a collection by adding to the list
        /// this initializer creates.
        /// </summary>
        private List<RawMember> m_members = new List<RawMember>();

        public RawStructure() { }

        public void AddMember(string memberName, object value)
        {
            this.m_members.Add(new RawMember(memberName, value));
        }

        /// <summary>
        /// With isArray false, only array[0] is written under the plain name, and an empty array
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void AddMember<type>(string memberName, type[] array, bool isArray)
        {
            if (isArray) { this.AddMemberCore<type>(memberName, array); } 
            else { AddMember(memberName, array[0]); }
        }

        // 添え字指定,長さありでフィールド追加する
        // 出力のフォーマットが"フィールド[長さ:index]" というんなきゃならんので
        private void AddMemberCore<type>(string memberName, type[] value)
        {
            for (int i = 0; i < value.Length; i++) {
                // For name "hp" and a three-element array this yields "hp[3:0]", "hp[3:1]" and
                // "hp[3:2]", the format File parses back.
                string subscriptMemberName = memberName + "[" + value.Length + ":" + i + "]";
                this.m_members.Add(new RawMember(subscriptMemberName, value[i]));
            }
        }

        public List<RawMember> members
        {
            get
            {
                return this.m_members;
            }
        }
    }

    public class RawData : Data<RawStructure>
    {
        public RawData(string dataLanel) : base(dataLanel) { }

        public RawData() { }
    }

    /// <summary>
    /// Root type for XmlSerializer: a list of Data&lt;RawStructure&gt; groups.
    /// </summary>
    public class RawFile : File<RawStructure> { }

    public class Sub
    {
        // ダンプ用・配列サポートリスト
        // 他の型作りたかったら増やす
        private static Type[] m_arrayTypes = new Type[] 
        { 
            typeof(int[]), 
            typeof(float[]), 
            typeof(bool[]) 
        };

        public static string GetStructureDumpString(object o)
        {
            StringBuilder sb = new StringBuilder();

            // Raw structures print each member's runtime type, name and value; other objects are
            // dumped from their public fields.
            if (o.GetType() == typeof(RawStructure)) {
                RawStructure raw = (RawStructure)o;

                foreach (RawMember member in raw.members) {
                    sb.AppendLine(string.Format("{0}    {1} = {2}", member.value.GetType(), member.memberName, member.value));
                }
            } else {
                FieldInfo[] field = o.GetType().GetFields();

                foreach (FieldInfo f in field) {
                    if (f.MemberType == MemberTypes.Field) {
                        if (IsArraySupport(f.FieldType)) {
                            GetDumpStringArrayCore<int>(sb, f, o);
                            GetDumpStringArrayCore<float>(sb, f, o);
                            GetDumpStringArrayCore<bool>(sb, f, o);
                        } else {
                            sb.AppendLine(string.Format("{0}    {1} = {2}", f.FieldType, f.Name, f.GetValue(o)));
                        }
                    }
                }
            }

            return sb.ToString();
        }

        private static void GetDumpStringArrayCore<type>(StringBuilder sb, FieldInfo field, object o)
        {
            if (field.FieldType != typeof(type[])) { return; }

            type[] obj = (type[])field.GetValue(o);
            // Produces lines such as "System.Int32[]    hp[3] = { 1, 2, 3, }".
            sb.Append(string.Format("{0}    {1}[{2}] = {{ ", field.FieldType, field.Name, obj.Length));
            foreach (type i in obj)
            {
                sb.Append(string.Format("{0}, ", i));
            }
            sb.AppendLine("}");
        }

        /// <summary>
        /// 配列フィールドに値をセットする
        /// </summary>
        /// <typeparam name="type"></typeparam>
        /// <param name="field">フィールド情報</param>
        /// <param name="o">構造体のインスタンス</param>
        /// <param name="length">配列長さ</param>
        /// <param name="index">添え字</param>
        /// <param name="value">セットする値</param>
        public static void AddArrayMemberCore<type>(FieldInfo field, object o, int length, int index, object value)
        {
            if (field.FieldType != typeof(type[])) { return; }

                type[] obj = (type[])field.GetValue(o);
                // The first element seen creates the array with the length taken from its name,
                // and later elements reuse it. An index at or beyond that length throws.
                if (obj == null)
                {
                    obj = new type[length];
                    field.SetValue(o, obj);
                }
                // Unboxing requires the value's runtime type to be exactly the element type, for
                // example a boxed int for int[].
                obj[index] = (type)value;
        }

        /// <summary>
        /// 配列型がサポートされてるか調べる
        /// </summary>
        /// <param name="arrayType"></param>
        /// <returns></returns>
        public static bool IsArraySupport(Type arrayType)
        {
            foreach (Type t in m_arrayTypes) {
                if (t == arrayType) { return true; }
            }

            return false;
        }
    }
}
