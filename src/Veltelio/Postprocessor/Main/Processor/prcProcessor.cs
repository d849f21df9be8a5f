/*
 * Exposes the postprocessor as a COM class with a fixed CLSID and ProgId, raises events through
 * the events interface, and adds COM self-registration on top of prcProcessorForReadyOptfile. When
 * the assembly is registered or unregistered for COM, the hooks act only for this type. They
 * register or unregister three dom assemblies with their code base, and write or remove a second
 * ProgId mapped to the same CLSID. They then call DllRegisterServer or DllUnregisterServer in five
 * native modules through P/Invoke classes found by reflection. Two overrides add a creation date
 * before processing and take the message formatter from the loaded option file.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Microsoft.Win32;

using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Kinematics;
using Veltelio.Postprocessor.Dom.Optfile;
using Veltelio.Postprocessor.CommonResources.Properties;
using Veltelio.Postprocessor.Controls.uicDialogs;

using Interop.pmpCLDATAReader;
using Interop.pmpNCCodeBuilder;
using Interop.pmpSimulationEngine;
using Interop.pmpTPRDrv;

namespace Veltelio.Postprocessor.Main.Processor
{
	[ProgId("Veltelio.Postprocessor")]
	[ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IPMPostProcessor))]
	[ComVisible(true)]
	[Guid("C104FDA5-C946-4A43-AB9C-8BAD7FD30847")]	
	[ComSourceInterfaces(typeof(IPMPostProcessorEvents))]
	public class prcProcessor : prcProcessorForReadyOptfile, IPMPostProcessor
	{
	#region Constructors
		public prcProcessor()
			: base()
		{
			// COM clients get warning level 2; the test wrapper raises it to 4.
			WarningLevel = 2;
		}
	#endregion

		#region Imports

		/// <summary>
		/// Each nested class binds the two self-registration entry points of one native DLL. The
		/// class name plus .dll is used as the DLL name in error messages, so the name must match
		/// the library.
		/// </summary>
		private static class pmpTPRDrv
		{
			[DllImport("pmpTPRDrv.dll", CallingConvention = CallingConvention.StdCall)]
			public static extern int DllRegisterServer();

			[DllImport("pmpTPRDrv.dll", CallingConvention = CallingConvention.StdCall)]
			public static extern int DllUnregisterServer();
		}

		private static class pmpSimulationEngine
		{
			[DllImport("pmpSimulationEngine.dll", CallingConvention = CallingConvention.StdCall)]
			public static extern int DllRegisterServer();

			[DllImport("pmpSimulationEngine.dll", CallingConvention = CallingConvention.StdCall)]
			public static extern int DllUnregisterServer();
		}

		private static class pmpCLDATAReader
		{
			[DllImport("pmpCLDATAReader.dll", CallingConvention = CallingConvention.StdCall)]
			public static extern int DllRegisterServer();

			[DllImport("pmpCLDATAReader.dll", CallingConvention = CallingConvention.StdCall)]
			public static extern int DllUnregisterServer();
		}

        private static class pmpMxsTransformer
        {
            [DllImport("pmpMxsTransformer.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int DllRegisterServer();

            [DllImport("pmpMxsTransformer.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int DllUnregisterServer();
        }


		private static class pmpNCCodeBuilder
		{
			[DllImport("pmpNCCodeBuilder.dll", CallingConvention = CallingConvention.StdCall)]
			public static extern int DllRegisterServer();

			[DllImport("pmpNCCodeBuilder.dll", CallingConvention = CallingConvention.StdCall)]
			public static extern int DllUnregisterServer();
		}

		#endregion

		/// <summary>
		/// Delegate for DllRegisterServer and DllUnregisterServer
		/// </summary>
		/// <returns>zero, on success</returns>
		private delegate int RegisterServer();

		/// <summary>
		/// Calls the chosen entry point by name through reflection on the wrapper class. A nonzero
		/// return is treated as an HRESULT and turned into its system message. It is then thrown
		/// together with the procedure and DLL name, which stops any registrations that come after
		/// it.
		/// </summary>
		private static void InvokeRegisterServer(Type a_wrapper, bool a_bRegister)
		{
			string procedure = a_bRegister ? "DllRegisterServer" : "DllUnregisterServer";
			int ret = ( int )a_wrapper.InvokeMember(
				procedure,
				BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
				null, null, null
			);
			if ( ret != 0 )
			{
				throw new Exception(
					string.Format(
						Strings.s71187001,
						procedure,
						a_wrapper.Name + ".dll",
						Marshal.GetExceptionForHR(ret).Message
					)
				);
			}
		}

		/// <summary>
		/// The runtime calls this for each type it registers; the type check limits the module
		/// registration to this class.
		/// </summary>
		[ComRegisterFunction]
		public static void RegisterFunction(Type a_type)
		{
			if (a_type.Equals(typeof(prcProcessor)))
			{
				RegisterModules(true);
			}
		}

		/// <summary>
		/// Shared RegistrationServices instance used to register and unregister the dom assemblies.
		/// </summary>
		private static System.Runtime.InteropServices.RegistrationServices s_registration = new System.Runtime.InteropServices.RegistrationServices();

		[ComUnregisterFunction]
		public static void UnregisterFunction(Type a_type)
		{
			if (a_type.Equals(typeof(prcProcessor)))
			{
				RegisterModules(false);
			}
		}

		private static void RegisterAssembly(Assembly a_assembly, bool a_bRegister)
		{
			if (a_bRegister)
			{
				// SetCodeBase records the assembly path in the registry, so COM can load the
				// assembly from its file location.
				s_registration.RegisterAssembly(
					a_assembly,
					AssemblyRegistrationFlags.SetCodeBase );
			}
			else
			{
				s_registration.UnregisterAssembly(a_assembly);
			}
		}

		
		private static void CreateRegistryKeyValue(string a_keyName, string a_valueName, string a_value, RegistryValueKind a_valueKind)
		{
			// CreateSubKey opens the key when it already exists, so registering again just
			// overwrites the default value.
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(a_keyName))
			{
				key.SetValue(a_valueName, a_value, a_valueKind);
				key.Close();
			}
		}

		
		private static void RemoveRegistryKey(string a_keyName)
		{
			// Passing false means a key that is already missing is not an error, so unregistering
			// twice does not throw.
			Registry.ClassesRoot.DeleteSubKey(a_keyName, false);
		}


		private static void RegisterModules(bool a_bRegister)
		{
			RegisterAssembly(typeof(domChild).Assembly, a_bRegister);
			RegisterAssembly( typeof(domKinematics).Assembly, a_bRegister );
			RegisterAssembly( typeof(domOptfile).Assembly, a_bRegister );

			// Explicitly register COM component
			if (a_bRegister)
			{
				// The version-independent ProgId maps to this class's CLSID, and its CurVer points
				// to the versioned ProgId, which maps to the same CLSID.
				CreateRegistryKeyValue(@"pmpCons4PM.pmpCPMPostProcessor", string.Empty, @"prcProcessor", RegistryValueKind.String );
				CreateRegistryKeyValue(@"pmpCons4PM.pmpCPMPostProcessor\CLSID", string.Empty, @"{C104FDA5-C946-4A43-AB9C-8BAD7FD30847}", RegistryValueKind.String);
				CreateRegistryKeyValue(@"pmpCons4PM.pmpCPMPostProcessor\CurVer", string.Empty, @"pmpCons4PM.pmpCPMPostProcessor.1", RegistryValueKind.String);
				CreateRegistryKeyValue(@"pmpCons4PM.pmpCPMPostProcessor.1", string.Empty, "prcProcessor", RegistryValueKind.String);
				CreateRegistryKeyValue(@"pmpCons4PM.pmpCPMPostProcessor.1\CLSID", string.Empty, @"{C104FDA5-C946-4A43-AB9C-8BAD7FD30847}", RegistryValueKind.String);
			}
			else
			{
				// Child keys are deleted before their parents, because DeleteSubKey throws for a
				// key that still has subkeys.
				RemoveRegistryKey(@"pmpCons4PM.pmpCPMPostProcessor\CLSID");
				RemoveRegistryKey(@"pmpCons4PM.pmpCPMPostProcessor\CurVer");
				RemoveRegistryKey(@"pmpCons4PM.pmpCPMPostProcessor");
				RemoveRegistryKey(@"pmpCons4PM.pmpCPMPostProcessor.1\CLSID");
				RemoveRegistryKey(@"pmpCons4PM.pmpCPMPostProcessor.1");
			}

			// Registering and unregistering use the same order; a failing module throws and skips
			// the modules listed after it.
			InvokeRegisterServer(typeof(pmpNCCodeBuilder), a_bRegister);
			InvokeRegisterServer(typeof(pmpCLDATAReader), a_bRegister);
			InvokeRegisterServer(typeof(pmpTPRDrv), a_bRegister);
			InvokeRegisterServer(typeof(pmpMxsTransformer), a_bRegister);
            InvokeRegisterServer(typeof(pmpSimulationEngine), a_bRegister);
        }

        /// <summary>
        /// Runs the base steps first, then adds the current local time as the CD parameter.
        /// </summary>
        protected override void PreProcessing()
        {
            base.PreProcessing();
            SetParameter("CD", DateTime.Now);
        }

        /// <summary>
        /// After the base load, error messages are formatted by the loaded option file instead of
        /// the previous formatter.
        /// </summary>
        protected override void LoadOptionFile()
        {
            base.LoadOptionFile();
            // m_optfileObject shouldn't be null after the load. Let the exception be thrown
            m_messageFormatter = m_optfileObject.FormatMessage;
        }
	}
}
