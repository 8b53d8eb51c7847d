using System;
using System.IO.Ports;
using System.Diagnostics;
using ByteArray = Belrador.Common.EndianConvert.EndianConvert.ByteArray;

namespace Belrador.Common.ModBus
{
	public class ModBusAccess
	{
		static ModBusAccess ()
		{
			_Success = true;
			_ModBusPort = new SerialPort ();
			_modbusStatus = "";
			Suspended = false;
		}

		// ***************************************************
		// Open the serial port with the proper parameters
		// *****************************************************
		public static bool Open (string portName, int baudRate, int databits, Parity parity, StopBits stopBits)
		{

			if (! Suspended) {

				SerialPort sp = ModBusPort;

				//Ensure port is opened
				if (!sp.IsOpen && portName.Length > 0) {
					//Assign desired settings to the serial port
					sp.PortName = portName;
					sp.BaudRate = baudRate;
					sp.DataBits = databits;
					sp.Parity = parity;
					sp.StopBits = stopBits;
					// Each ReadByte and Write waits at most 1000 ms before it throws a timeout.
					sp.ReadTimeout = 1000;
					sp.WriteTimeout = 1000;


					//Open the port
					try {
						sp.Open ();
					} catch (Exception ex) {
						modbusStatus = "Error opening " + portName + ": " + ex.Message;
						return false;
					}


					modbusStatus = portName + " opened successfully"; 
					return true;
				} else {
					modbusStatus = portName + " already opened"; 
					return false;
				}
			} else
				return false;
		}

		// ********************************************
		// Close the serial port 
		// ********************************************
		public static bool Close ()
		{
			SerialPort sp = ModBusPort;

			if (sp.IsOpen) {
				try {
					sp.Close ();
				} catch (Exception ex) {
					modbusStatus = "Error closing " + sp.PortName + ": " + ex.Message;
					return false;	
				}
				modbusStatus = sp.PortName + " closed successfully";
				return true;
			} else {
				modbusStatus = sp.PortName + " is not open";
				return false;
			}
		}


		static bool _Success;

		// ****************************************
		// Modbus Constants
		// ****************************************
		private static SerialPort _ModBusPort;

		public static SerialPort ModBusPort {
			get { return _ModBusPort; }
			set {
				if (_ModBusPort != value)
					_ModBusPort = value;
			}
		}

		public static bool Suspended { get; set; }

		static string _modbusStatus;

		// ***************************************************
		// Get the CRC check value for the message
		// ***************************************************
		static void GetCRC (byte[] message, ref byte[] CRC)
		{
			ushort CRCFull = 0xFFFF;
			char CRCLSB;


			for (int i = 0; i < (message.Length) - 2; i++) {
				CRCFull = (ushort)(CRCFull ^ message [i]);

				for (int j = 0; j < 8; j++) {
					CRCLSB = (char)(CRCFull & 0x0001);
					CRCFull = (ushort)((CRCFull >> 1) & 0x7FFF);

					if (CRCLSB == 1)
						CRCFull = (ushort)(CRCFull ^ 0xA001);
				}
			}
			// The low byte goes first in the frame, as Modbus RTU needs; CheckResponse compares in
			// the same order.
			CRC [1] = (byte)((CRCFull >> 8) & 0xFF);
			CRC [0] = (byte)(CRCFull & 0xFF);
		}

		// ****************************************************
		// Build a message for transmitting to the pins
		// ****************************************************
		private static void BuildMessage (byte address, byte type, ushort start,
		                         ushort registers, ref byte[] message)
		{
			// Array to hold the CRC
			byte[] CRC = new byte[2];

			//Add the data fields
			message [0] = address;
			message [1] = type;
			// Start address and register count are written big-endian. For example, start 0x0102
			// gives 0x01 then 0x02.
			message [2] = (byte)(start >> 8);
			message [3] = (byte)start;
			message [4] = (byte)(registers >> 8);
			message [5] = (byte)registers;

			//Add the CRC field
			GetCRC (message, ref CRC);
			message [message.Length - 2] = CRC [0];
			message [message.Length - 1] = CRC [1];
		}

		// ****************************************************
		// Check the response for any
		// error messages (CRC errors, etc.)
		// ****************************************************
		private static bool CheckResponse (byte[] response)
		{
			//Perform a basic CRC check:
			byte[] CRC = new byte[2];
			GetCRC (response, ref CRC);
			if (CRC [0] == response [response.Length - 2] &&
			    CRC [1] == response [response.Length - 1])
				return true;
			else
				return false;
		}

		public static string modbusStatus {
			get {
				return _modbusStatus;
			}
			set {
				if (_modbusStatus != value)
					_modbusStatus = value;
			}
		}

		public static bool Success {
			get {
				return _Success;
			}
			set {
				_Success = value;
			}
		}

		// ******************************************
		// Receive data from a pin
		// ******************************************
		private static void GetResponse (ref byte[] response)
		{
			try {
				SerialPort sp = ModBusPort;

				for (int i = 0; i < response.Length; i++)
					response [i] = (byte)sp.ReadByte ();
			} catch (Exception ex) {
				Debug.WriteLine (ex.Message);
			}
		}

		/// <summary>
		/// Read one or more words from a device
		/// </summary>
		/// <param name="address"></param>
		/// <param name="start"></param>
		/// <param name="registers"></param>
		/// <param name="values"></param>
		/// <returns></returns>
		public static bool ReadWords (byte address, ushort start,
		                              ushort registers, ref short[] values)
		{
			if (! Suspended) {
				// Success is cleared first so that any early return leaves it false; a suspended
				// link returns false without touching Success.
				Success = false;

				SerialPort sp = ModBusPort;

				//Ensure port is open:
				if (sp.IsOpen) {
					//Clear in/out buffers:
					sp.DiscardOutBuffer ();
					// Stale bytes from an earlier exchange would shift the fixed-length response
					// read below.
					sp.DiscardInBuffer ();


					//Message is 1 addr + 1 fcn + 2 start + 2 reg + 2 CRC = 8 bytes
					byte[] message = new byte[8];
					//Response is 1 addr + 1 fcn + 1 count + 2* reg vals + 2 CRC = 5 + 2 *reg  bytes
					byte[] response = new byte[5 + 2 * registers];

					//build message
					BuildMessage (address, 0x03, start, registers, ref message);
					//send request
					try {
						sp.Write (message, 0, message.Length);
						GetResponse (ref response);
					} catch (Exception ex) {
						modbusStatus = "Error in read event: " + ex.Message;
						return false;
					}
					//Evaluate message:
					if (CheckResponse (response)) {
						//Return requested register values:
						for (int i = 0; i < (response.Length - 5) / 2; i++) {
							values [i] = response [2 * i + 3];
							values [i] <<= 8;
							values [i] += response [2 * i + 4];
						}
						modbusStatus = "Read successful";
						Success = true;
						return true;

					} else {
						modbusStatus = "CRC error";
						return false;
					}
				} else {
					modbusStatus = "Serial port not open";
					return false;
				}
			} else
				return false;
		}


		/// <summary>
		/// Write one or more (up to 20) words to a device
		/// </summary>
		/// <param name="address"></param>
		/// <param name="start"></param>
		/// <param name="registers"></param>
		/// <param name="values"></param>
		/// <returns></returns>
		public static bool SendWords (byte address, ushort start,
		                              ushort registers, short[] values)
		{
			if (! Suspended) {


				SerialPort sp = ModBusPort;


				//Ensure port is open:
				if (sp.IsOpen) {
					//Clear in/out buffers:
					sp.DiscardOutBuffer ();
					sp.DiscardInBuffer ();


					//Function 16 response is fixed at 8 bytes


					//Message is 1 addr + 1 fcn + 2 start + 2 reg + 1 count + 2* reg vals + 2 CRC
					//7 + 2 * reg + 2 bytes
					byte[] message = new byte[9 + 2 * registers];
					//Response is 1 addr + 1 fcn + 2 start + 2 reg + 2 CRC = 8 bytes
					byte[] response = new byte[8];

					//Add bytecount to message:
					message [6] = (byte)(registers * 2);
					//Put write values into message prior to sending:
					for (int i = 0; i < registers; i++) {
						message [7 + 2 * i] = (byte)(values [i] >> 8);
						message [8 + 2 * i] = (byte)(values [i]);
					}

					//Build outgoing message:
					BuildMessage (address, 0x10, start, registers, ref message);

					try {

						sp.Write (message, 0, message.Length);

						GetResponse (ref response);
					} catch (Exception ex) {
						modbusStatus = "Error in write event: " + ex.Message;
						Success = false;
						return false;
					}



					//Evaluate response:
					if (CheckResponse (response)) {
						modbusStatus = "Write successful";
						Success = true;
						return true;
					} else {
						modbusStatus = "CRC error";
						Success = false;
						return false;
					}

				} else {
					modbusStatus = "Serial port not open";
					Success = false;
					return false;
				}
			} else
				return false;
		}

		/// <summary>
		/// Write an unsigned 16 bit to a device
		/// </summary>
		/// <param name="address"></param>
		/// <param name="start"></param>
		/// <param name="value"></param>
		public static void  WriteUInt16 (byte address, ushort start, ushort value)
		{
			// Bits pass through unchanged: 65535 is sent as short -1, which is the same 0xFFFF on
			// the wire.
			ushort registers = 1;
			short[] values = new short[1];
			values [0] = unchecked((short)value);
			SendWords (address, start, registers, values);
		}


		/// <summary>
		/// A failed read is not reported here; it returns 0 because the values array starts zeroed.
		/// Check Success or modbusStatus.
		/// </summary>
		public static UInt16 ReadUInt16 (byte address, ushort start)
		{
			short[] values = new short[1];
			ReadWords (address, start, 1, ref  values);

			return unchecked((ushort)values [0]);

		}


		/// <summary>
		/// Write a 16 bit signed integer to the specified address
		/// </summary>
		/// <param name="address"></param>
		/// <param name="start"></param>
		/// <param name="value"></param>
		public static void  WriteInt16 (byte address, ushort start, Int16 value)
		{
			ushort registers = 1;
			short[] values = new short[1];
			values [0] = value;
			SendWords (address, start, registers, values);
		}

		/// <summary>
		/// Read a 16 bit signed integer from the specified address 
		/// </summary>
		/// <param name="address"></param>
		/// <param name="start"></param>
		/// <returns></returns>
		public static short ReadInt16 (byte address, ushort start)
		{
			short[] values = new short[1];
			ReadWords (address, start, 1, ref  values);
			return values [0];
		}

		/// <summary>
		/// The float is split into two registers through ByteArray; Word1 goes to the lower
		/// address, and ReadFloat reassembles them in the same order.
		/// </summary>
		public static void WriteFloat (byte address, ushort start, float value)
		{
			ByteArray ba = new ByteArray ();
			ba.Float1 = value;

			ushort registers = 2;
			short[] values = new short[2];
			values [0] = ba.Word1;
			values [1] = ba.Word2;
			SendWords (address, start, registers, values);
		}

		public static float ReadFloat (byte address, ushort start)
		{
			short[] values = new short[2];
			ReadWords (address, start, 2, ref values);

			ByteArray ba = new ByteArray ();
			ba.Word1 = values [0];
			ba.Word2 = values [1];

			return ba.Float1;

		}




	}






}
