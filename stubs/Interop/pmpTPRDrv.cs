// Stand-in for the interop assembly of the native CL data translator (pmpTPRDrv.dll).
using System.Linq;

using Interop.pmpCLDATAReader;
using Interop.pmpNCCodeBuilder;

namespace Interop.pmpTPRDrv
{
	public interface trdCLDataTranslator
	{
		void Translate(crCLDATAReader a_reader, ncbProgramBuilder a_builder);
	}

	public class trdCLDataTranslatorClass : trdCLDataTranslator
	{
		/// <summary>
		/// Each record "WORD/ v1, v2, ..." (or "WORD" alone) becomes Output("WORD", values).
		/// </summary>
		public void Translate(crCLDATAReader a_reader, ncbProgramBuilder a_builder)
		{
			string record;
			while ((record = a_reader.ReadRecord()) != null)
			{
				string[] parts = record.Split(new[] { '/' }, 2);
				object[] values = parts.Length > 1 ? parts[1].Split(',').Select(v => (object)v.Trim()).ToArray() : new object[0];
				a_builder.Output(parts[0].Trim(), values);
			}
		}
	}
}
