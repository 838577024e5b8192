using System.IO;
using System.Xml.Serialization;

namespace Britelio.Xml
{
	/// <summary>
	/// Base of a settings class kept as an XML file in the XmlSerializer form of T.
	/// </summary>
	public abstract class XmlConfigBase<T> where T : XmlConfigBase<T>
	{
		#region Methods
		public static T Load(string fileName)
		{
			var serializer = new XmlSerializer(typeof(T));

			using (var reader = new StreamReader(fileName))
			{
				return (T)serializer.Deserialize(reader);
			}
		}
		#endregion
	}
}
