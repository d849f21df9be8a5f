// Stand-in for the interop assembly of the native CL data reader (pmpCLDATAReader.dll).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Interop.pmpCLDATAReader
{
	public interface crCLDATAReader
	{
		void Open(string a_sFileName);
		string ReadRecord();
	}

	public class crCLDATAReaderClass : crCLDATAReader
	{
		private Queue<string> m_records;

		public void Open(string a_sFileName)
		{
			m_records = new Queue<string>(File.ReadAllLines(a_sFileName).Select(l => l.Trim()).Where(l => l.Length > 0));
		}

		/// <summary>
		/// The next non-blank line, trimmed; null at the end.
		/// </summary>
		public string ReadRecord()
		{
			return m_records.Count > 0 ? m_records.Dequeue() : null;
		}
	}
}
