// Stand-in for FTDI's FTD2XX_NET.FTDI (the D2XX driver over USB chips), which is not served here.
// A plain device: it reports the chips in Attached (none unless a test attaches one), opens one by
// location, gives its COM port and EEPROM, and answers each write with the chip's Answer bytes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS { FT_OK, FT_DEVICE_NOT_FOUND = 2, FT_DEVICE_NOT_OPENED, FT_INCORRECT_DEVICE = 14 }

        public enum FT_DEVICE { FT_DEVICE_UNKNOWN = 3, FT_DEVICE_2232, FT_DEVICE_232R, FT_DEVICE_2232H, FT_DEVICE_4232H }

        public class FT_DEVICE_INFO_NODE
        {
            public FT_DEVICE Type;
            public uint LocId;
            public string SerialNumber = "";
            public string Description = "";
        }

        public class FT_EEPROM_DATA
        {
            public string SerialNumber = "";
        }

        public class FT2232_EEPROM_STRUCTURE : FT_EEPROM_DATA { }

        public class FT232R_EEPROM_STRUCTURE : FT_EEPROM_DATA
        {
            public bool RIsD2XX;
        }

        public class FT2232H_EEPROM_STRUCTURE : FT_EEPROM_DATA
        {
            public bool AIsVCP;
        }

        public class FT4232H_EEPROM_STRUCTURE : FT_EEPROM_DATA
        {
            public bool AIsVCP, BIsVCP, CIsVCP, DIsVCP;
            public bool ARIIsTXDEN, BRIIsTXDEN, CRIIsTXDEN, DRIIsTXDEN;
        }

        /// <summary>A chip on the bus: its node, COM port, EEPROM (of the type matching Node.Type) and the bytes it answers to a write.</summary>
        public class Chip
        {
            public FT_DEVICE_INFO_NODE Node = new FT_DEVICE_INFO_NODE();
            public string ComPort = "";
            public FT_EEPROM_DATA Eeprom;
            public byte[] Answer = new byte[0];
        }

        /// <summary>The chips plugged in; empty here, as no USB chip is attached to this machine.</summary>
        public static readonly List<Chip> Attached = new List<Chip>();

        Chip _Open;
        readonly Queue<byte> _Rx = new Queue<byte>();

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)Attached.Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            for (int i = 0; i < devicelist.Length && i < Attached.Count; i++)
                devicelist[i] = Attached[i].Node;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByLocation(uint location)
        {
            Close();
            _Open = Attached.FirstOrDefault(c => c.Node.LocId == location);
            return _Open == null ? FT_STATUS.FT_DEVICE_NOT_FOUND : FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            _Open = null;
            _Rx.Clear();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetCOMPort(out string ComPortName)
        {
            ComPortName = _Open == null ? "" : _Open.ComPort;
            return _Open == null ? FT_STATUS.FT_DEVICE_NOT_OPENED : FT_STATUS.FT_OK;
        }

        public FT_STATUS ReadFT2232EEPROM(FT2232_EEPROM_STRUCTURE ee2232) { return ReadEEPROM(ee2232, FT_DEVICE.FT_DEVICE_2232); }

        public FT_STATUS ReadFT232REEPROM(FT232R_EEPROM_STRUCTURE ee232r) { return ReadEEPROM(ee232r, FT_DEVICE.FT_DEVICE_232R); }

        public FT_STATUS ReadFT2232HEEPROM(FT2232H_EEPROM_STRUCTURE ee2232h) { return ReadEEPROM(ee2232h, FT_DEVICE.FT_DEVICE_2232H); }

        public FT_STATUS ReadFT4232HEEPROM(FT4232H_EEPROM_STRUCTURE ee4232h) { return ReadEEPROM(ee4232h, FT_DEVICE.FT_DEVICE_4232H); }

        /// <summary>Copies the open chip's EEPROM fields into the caller's structure.</summary>
        FT_STATUS ReadEEPROM(FT_EEPROM_DATA ee, FT_DEVICE type)
        {
            if (_Open == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            if (_Open.Node.Type != type) return FT_STATUS.FT_INCORRECT_DEVICE;
            if (_Open.Eeprom != null && _Open.Eeprom.GetType() == ee.GetType())
                foreach (var field in ee.GetType().GetFields())
                    field.SetValue(ee, field.GetValue(_Open.Eeprom));
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            if (_Open == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            numBytesWritten = (uint)Math.Min(numBytesToWrite, dataBuffer.Length);
            foreach (byte b in _Open.Answer) _Rx.Enqueue(b);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            RxQueue = (uint)_Rx.Count;
            return _Open == null ? FT_STATUS.FT_DEVICE_NOT_OPENED : FT_STATUS.FT_OK;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            if (_Open == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            while (numBytesRead < numBytesToRead && numBytesRead < dataBuffer.Length && _Rx.Count > 0)
                dataBuffer[numBytesRead++] = _Rx.Dequeue();
            return FT_STATUS.FT_OK;
        }
    }
}
