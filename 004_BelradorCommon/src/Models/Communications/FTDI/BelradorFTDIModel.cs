using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using FTD2XX_NET;
#region FTDI Type Aliases

using FT_DEVICE = FTD2XX_NET.FTDI.FT_DEVICE;
using Belrador.IMS.Enums;
using Belrador.IMS.Models;
using FT_EEPROM_4232H = FTD2XX_NET.FTDI.FT4232H_EEPROM_STRUCTURE;
using FT_EEPROM_2232H = FTD2XX_NET.FTDI.FT2232H_EEPROM_STRUCTURE;
using FT_EEPROM_232R = FTD2XX_NET.FTDI.FT232R_EEPROM_STRUCTURE;
using FT_EEPROM_2232 = FTD2XX_NET.FTDI.FT2232_EEPROM_STRUCTURE;
using FT_STATUS = FTD2XX_NET.FTDI.FT_STATUS;
using FT_DEVICE_INFO_NODE = FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE;

#endregion

namespace Belrador.Common.Models.Communications.FTDI
{
    using FTDI = FTD2XX_NET.FTDI;

    /// <summary>
    /// Keeps the FTDI-based device lookups together, plus one shared list that the Find methods
    /// fill. Nothing in this class ever clears the list, so repeated searches keep appending to it.
    /// </summary>
    public class BelradorFTDIModel
    {
        List<BelradorDeviceModel> _DeviceList;
        IMSModel IMSModel;
        public BelradorFTDIModel()
        {
            _DeviceList = new List<BelradorDeviceModel>();
            IMSModel = new IMS.Models.IMSModel();
        }
        public List<BelradorDeviceModel> DeviceList
        {
            get
            {
                return _DeviceList;
            }
        }
        public FT_STATUS Status{get;set;}
        /// <summary>
        /// The FTDI chip isi seen as four FTDI chips, four devices. But on each device we have UARTS which there are two for this device. To determine which device and UART to use we first
        /// get a list of the FTDI devices that are connected. Next we starting looking through the devices to see if they are any that are of type that we want. If there are, for several
        /// read the device EEPROM, determine what port we have. There should only be one controller IMS plugged in, and it should be on UART-A on either the 6(A,B) or 7(A,B,C,D) Device number. 
        /// If we find the Port we want we then need to take a look at combo of LOC_ID and SerialID so we open the correct port for A or B if they are both there. 
        /// </summary>
        /// <param name="instrumentToSearch">String containing what the devices start with we are looking for.</param>
        /// <param name="portToSearch"></param>
        /// <param name="com"></param>
        public bool FindDeviceFlowProfessor(string instrumentToSearch, Ports portToSearch, out string com)
        {
            // If no match is found the caller gets "0" rather than a real port name.
            com = "0";
            FTDI ftdihelper = new FTDI();
            FT_STATUS status = FT_STATUS.FT_OK;
            uint numOfDevices = 0;
            status = ftdihelper.GetNumberOfDevices(ref numOfDevices); //x If there is a problem here we need to get out
            if (status != FT_STATUS.FT_OK) { return false; }
            // A device count of zero means there is nothing to enumerate. Stopping here also
            // avoids building a zero-length list.
            if (numOfDevices.Equals(0)) { return false; }
            FT_DEVICE_INFO_NODE[] devList = new FT_DEVICE_INFO_NODE[numOfDevices];
            status = ftdihelper.GetDeviceList(devList);
            if (status != FT_STATUS.FT_OK) { return false; }
            //Look at each device
            foreach (FT_DEVICE_INFO_NODE device in devList)
            {
                if (device == null) continue;
                if (device.Type.Equals(FT_DEVICE.FT_DEVICE_UNKNOWN)) { continue; }
                // Description is matched as a substring. A short search string can therefore match
                // more than one instrument.
                if (!device.Description.Contains(instrumentToSearch)) { continue; }
                Ports devicePort = Ports.Default;
                try
                {
                    //Yep Device is 7016D flow, now determine if the device is on the correct port
                    if (device.Type.Equals(FT_DEVICE.FT_DEVICE_4232H))
                    {
                        // On a 4232H, the channel letter is the last character of Description.
                        // Example: a description ending in "B" maps to Ports.B. Any other final
                        // character leaves the port at Default, and the device is skipped.
                        if (device.Description.Last().ToString() == "A") { devicePort = Ports.A; }
                        else if (device.Description.Last().ToString() == "B") { devicePort = Ports.B; }
                        else if (device.Description.Last().ToString() == "C") { devicePort = Ports.C; }
                        else if (device.Description.Last().ToString() == "D") { devicePort = Ports.D; }
                    }
                    if (devicePort != Ports.Default)
                    {
                        if (devicePort == portToSearch)
                        {
                            // The port is opened only to read its COM name and is closed straight
                            // away. That leaves the port free for whoever uses the returned name.
                            ftdihelper.OpenByLocation(device.LocId);
                            ftdihelper.GetCOMPort(out com);
                            System.Diagnostics.Debug.WriteLine(com);
                            ftdihelper.Close();
                            return true;
                        }
                    }
                }
                catch (Exception e) //We shouldn't be here....
                {
                    System.Diagnostics.Debug.WriteLine(e.Message);
                    System.Diagnostics.Debug.WriteLine(e.StackTrace);
                    ftdihelper = null;
                }

            }
            ftdihelper = null;
            return false;
        }

        /// <summary>
        /// The Zeno Box is really simple. It is comprised of FTDI230 Fixed I/O chip. So we know what the pin-out is we need to find the Device via its EEPROM.
        /// Rest is pretty much the same.
        /// </summary>
        /// <param name="instrumentToSearch"></param>
        /// <returns></returns>
        public string FindDeviceZenoLogger(string instrumentToSearch)
        {
            FTDI ftdihelper = new FTDI();
            uint numOfDevices = 0;
            Status = ftdihelper.GetNumberOfDevices(ref numOfDevices);
            // Status is not checked here. The only stop condition is a count of zero, and an empty
            // string means nothing was found.
            if (numOfDevices == 0) return string.Empty;
            FT_DEVICE_INFO_NODE[] devList = new FT_DEVICE_INFO_NODE[numOfDevices];
            Status = ftdihelper.GetDeviceList(devList);
            DeviceFound = false;
            string retValue = "";
            foreach (FT_DEVICE_INFO_NODE device in devList)
            {
                // DeviceFound is never set inside this method. It only holds the value reset just
                // above, so every matching 232R is visited in turn. The last one visited decides
                // retValue.
                if (DeviceFound) { break; }
                try
                {
                    if ((device != null) && (device.Type == FT_DEVICE.FT_DEVICE_232R))
                    {
                        if (device.Description.Contains(instrumentToSearch))
                        {
                            // The EEPROM is read into a throwaway structure before the device is
                            // opened. The result is not used.
                            ftdihelper.ReadFT232REEPROM(new FT_EEPROM_232R());
                            ftdihelper.OpenByLocation(device.LocId);
                            Status = ftdihelper.GetCOMPort(out retValue);
                            ftdihelper.Close();
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception ends the whole search with an empty string, even if an earlier
                    // device had already supplied a port.
                    ftdihelper = null;
                    return string.Empty;
                }
            }
            ftdihelper = null;
            return retValue;
        }

        /// <summary>
        /// This function is pretty basic because it doesnt have a controller and there is no logic to get the correct port, so first time in seems to be the one we want. DO NOT USE AS
        /// A BASEIS FOR ADDING SOMETHING ELSE.
        /// </summary>
        /// <param name="instrumentToSearch"></param>
        /// <param name="portToSearch"></param>
        /// <returns></returns>
        public bool FindDeviceSingleBoard(string instrumentToSearch, Ports portToSearch)
        {
            try
            {
                FTDI ftdihelper = new FTDI();
                uint numOfDevices = 0;

                Status = ftdihelper.GetNumberOfDevices(ref numOfDevices);
                if (numOfDevices == 0) return false;
                FT_DEVICE_INFO_NODE[] devList = new FT_DEVICE_INFO_NODE[numOfDevices];
                Status = ftdihelper.GetDeviceList(devList);
                DeviceFound = false;
                foreach (FT_DEVICE_INFO_NODE device in devList)
                {
                    // On a 4232H, DeviceFound is only set for instruments whose name does not
                    // start with "7016". This lets 7016 searches go on collecting every channel.
                    if (DeviceFound) { break; }
                    if ((device != null) && (device.Type != FT_DEVICE.FT_DEVICE_UNKNOWN))
                    {
                        if (device.Description.Contains(instrumentToSearch))
                        {
                            BelradorDeviceModel iDevice;
                            Ports port = Ports.Default;
                            string comPort = "";
                            FT_EEPROM_4232H EEData7016x = new FT_EEPROM_4232H();
                            FT_EEPROM_2232H EEDataFC460 = new FT_EEPROM_2232H();
                            FT_EEPROM_232R EEData8000 = new FT_EEPROM_232R();

                            FT_EEPROM_2232 EEDataE4934 = new FT_EEPROM_2232();
                            try
                            {
                                switch (device.Type)
                                {

                                    case FT_DEVICE.FT_DEVICE_2232:
                                        ftdihelper.ReadFT2232EEPROM(EEDataE4934);//<Ugh This thing is different
                                        break;
                                    case FT_DEVICE.FT_DEVICE_2232H:
                                        ftdihelper.ReadFT2232HEEPROM(EEDataFC460);
                                        break;
                                    case FT_DEVICE.FT_DEVICE_232R:
                                        ftdihelper.ReadFT232REEPROM(EEData8000);
                                        port = Ports.A;
                                        break;
                                    case FT_DEVICE.FT_DEVICE_4232H:
                                        ftdihelper.ReadFT4232HEEPROM(EEData7016x);
                                        if (device.Description.Last().ToString() == "A") port = Ports.A;
                                        if (device.Description.Last().ToString() == "B") port = Ports.B;
                                        if (device.Description.Last().ToString() == "C") port = Ports.C;
                                        if (device.Description.Last().ToString() == "D") port = Ports.D;
                                        break;
                                }
                                if (port != Ports.Default)
                                {
                                    ftdihelper.OpenByLocation(device.LocId);
                                    Status = ftdihelper.GetCOMPort(out comPort);
                                    byte boardID = 0;
                                    // Only the requested channel is asked for its board number.
                                    // All other channels are added with board 0, provided PipeNum
                                    // is nonzero.
                                    if (port == portToSearch)
                                    {
                                        // GetBoardNumber closes the handle on every outcome, and
                                        // it may replace ftdihelper with a new instance. The later
                                        // Close calls then act on that handle.
                                        boardID = GetBoardNumber(ref ftdihelper, device.LocId);
                                        System.Diagnostics.Debug.WriteLine("Bd: " + boardID);
                                        // A board number of 0 means no valid reply arrived within
                                        // three attempts. In that case nothing is added for this
                                        // channel.
                                        if (boardID == 0)
                                        {
                                            System.Diagnostics.Debug.WriteLine("No Board Try Again?");
                                        }
                                        else if (boardID != 0)
                                        {
                                            switch (device.Type)
                                            {
                                                case FT_DEVICE.FT_DEVICE_2232:
                                                    break;
                                                case FT_DEVICE.FT_DEVICE_2232H:
                                                    iDevice = new BelradorDeviceModel(boardID, comPort, device, EEDataFC460, DeviceTypes.Unicard, Instruments.E4700);
                                                    iDevice.BoardNumber = boardID;
                                                    // Devices whose model gives PipeNum 0 are dropped.
                                                    // Only entries with a nonzero pipe reach the list.
                                                    if (iDevice.PipeNum != 0)
                                                        _DeviceList.Add(iDevice);
                                                    break;
                                                case FT_DEVICE.FT_DEVICE_232R:
                                                    iDevice = new BelradorDeviceModel(boardID, comPort, device, EEData8000, DeviceTypes.Unicard, Instruments.E4700);
                                                    iDevice.BoardNumber = boardID;
                                                    if (iDevice.PipeNum != 0)
                                                        _DeviceList.Add(iDevice);
                                                    break;
                                                case FT_DEVICE.FT_DEVICE_4232H:
                                                    iDevice = new BelradorDeviceModel(boardID, comPort, device, EEData7016x, DeviceTypes.Unicard, Instruments.E4700);
                                                    iDevice.BoardNumber = boardID;
                                                    if (iDevice.PipeNum != 0)
                                                    {
                                                        _DeviceList.Add(iDevice);
                                                        if (!instrumentToSearch.StartsWith("7016")) DeviceFound = true;
                                                        ftdihelper.Close();
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        switch (device.Type)
                                        {
                                            case FT_DEVICE.FT_DEVICE_2232:
                                                break;
                                            case FT_DEVICE.FT_DEVICE_2232H:
                                                iDevice = new BelradorDeviceModel(0, comPort, device, EEDataFC460, DeviceTypes.Unicard, Instruments.E4700);
                                                iDevice.BoardNumber = 0;
                                                if (iDevice.PipeNum != 0)
                                                    _DeviceList.Add(iDevice);
                                                break;
                                            case FT_DEVICE.FT_DEVICE_232R:
                                                iDevice = new BelradorDeviceModel(0, comPort, device, EEData8000, DeviceTypes.Unicard, Instruments.E4700);
                                                iDevice.BoardNumber = 0;
                                                if (iDevice.PipeNum != 0)
                                                    _DeviceList.Add(iDevice);
                                                break;
                                            case FT_DEVICE.FT_DEVICE_4232H:
                                                iDevice = new BelradorDeviceModel(0, comPort, device, EEData7016x, DeviceTypes.Unicard, Instruments.E4700);
                                                iDevice.BoardNumber = 0;
                                                if (iDevice.PipeNum != 0)
                                                    _DeviceList.Add(iDevice);
                                                break;
                                        }
                                    }
                                }
                                // This Close runs after GetBoardNumber has already closed the
                                // handle, and also on paths where nothing was opened.
                                ftdihelper.Close();
                            }
                            catch (Exception)
                            {
                                // An exception on one device sets ftdihelper to null. Any later
                                // matching device will then fail inside this same catch.
                                ftdihelper = null;
                            }
                        }
                    }
                }
                ftdihelper = null;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
            }
            // The result is always true, whether or not anything was found. Callers have to
            // inspect DeviceList instead.
            return true;
        }
        /// <summary>
        /// Early-exit flag shared by the Find methods. Each search resets it before its loop.
        /// </summary>
        bool DeviceFound { get; set; } = false;
        /// <summary>
        /// This function is more complicated because it has a controller and there is a relative port position 
        /// that could contain the real IMS Controller. We need to loop through these devices and test them out for the (string) AL of their device. Away we go!
        /// </summary>
        /// <param name="instrumentToSearch"></param>
        /// <param name="portToSearch"></param>
        /// <returns></returns>
        public bool FindDeviceIMSController(string instrumentToSearch, Ports portToSearch)
        {
            FTDI ftdihelper = new FTDI();
            uint numOfDevices = 0;
            Status = ftdihelper.GetNumberOfDevices(ref numOfDevices); //x If there is a problem here we need to get out
            if (numOfDevices == 0) return false;
            FT_DEVICE_INFO_NODE[] devList = new FT_DEVICE_INFO_NODE[numOfDevices];
            Status = ftdihelper.GetDeviceList(devList);
            DeviceFound = false;
            Stopwatch interval = new Stopwatch();
            interval.Start();
            foreach (FT_DEVICE_INFO_NODE device in devList)
            {
                if (DeviceFound)
                {
                    Debug.WriteLine(interval.ElapsedMilliseconds);
                    break;
                }
                if ((device != null) && (device.Type != FT_DEVICE.FT_DEVICE_UNKNOWN))//We are breaking it out for debug funzies
                {
                    if (device.Description.Contains(instrumentToSearch)) //Ugly shit coming on
                    {
                        BelradorDeviceModel iDevice;
                        Ports port = Ports.Default;
                        string comPort = "";
                        FT_EEPROM_4232H EEData7016x = new FT_EEPROM_4232H();
                        FT_EEPROM_2232H EEDataFC460 = new FT_EEPROM_2232H();
                        FT_EEPROM_232R EEData990x = new FT_EEPROM_232R();
                        FT_EEPROM_2232 EEDataE490x = new FT_EEPROM_2232();
                        try
                        {
                            bool imsConnected = false;
                            switch (device.Type)
                            {
                                case FT_DEVICE.FT_DEVICE_2232:
                                    ftdihelper.ReadFT2232EEPROM(EEDataE490x);//<Ugh This thing is different
                                    break;
                                case FT_DEVICE.FT_DEVICE_2232H:
                                    ftdihelper.ReadFT2232HEEPROM(EEDataFC460);
                                    break;
                                case FT_DEVICE.FT_DEVICE_232R:
                                    ftdihelper.ReadFT232REEPROM(EEData990x);
                                    port = Ports.A;
                                    break;
                                case FT_DEVICE.FT_DEVICE_4232H:
                                    ftdihelper.ReadFT4232HEEPROM(EEData7016x);
                                    if (device.Description.Last().ToString() == "A") port = Ports.A;
                                    if (device.Description.Last().ToString() == "B") port = Ports.B;
                                    if (device.Description.Last().ToString() == "C") port = Ports.C;
                                    if (device.Description.Last().ToString() == "D") port = Ports.D;
                                    break;
                            }
                            if (port != Ports.Default)
                            {
                                ftdihelper.OpenByLocation(device.LocId);
                                Status = ftdihelper.GetCOMPort(out comPort);
                                byte boardID = 0;
                                // Only the requested channel gets the WhoAreYou query. The other
                                // channels are added with board 0 and no identity check.
                                if (port == portToSearch)
                                {
                                    //Quick and dirty test..I wonder if this is the controller
                                    imsConnected = GetIMS(ref ftdihelper, device.LocId);
                                    // A false result means none of the three attempts returned a
                                    // usable first byte.
                                    if (imsConnected==false)
                                    {
                                        // There may be a board there...
                                        Debug.WriteLine("Not IMS Try Again?");
                                    }
                                    else if (imsConnected)
                                    {
                                        switch (device.Type)
                                        {
                                            case FT_DEVICE.FT_DEVICE_2232:
                                                break;
                                            case FT_DEVICE.FT_DEVICE_2232H:
                                                iDevice = new BelradorDeviceModel(boardID, comPort, device, EEDataFC460, DeviceTypes.Unicard, Instruments.E4700);
                                                _DeviceList.Add(iDevice);
                                                break;
                                            case FT_DEVICE.FT_DEVICE_232R:
                                                iDevice = new BelradorDeviceModel(boardID, comPort, device, EEData990x, DeviceTypes.Unicard, Instruments.E4700);
                                                _DeviceList.Add(iDevice);
                                                break;
                                            case FT_DEVICE.FT_DEVICE_4232H:
                                                iDevice = new BelradorDeviceModel(boardID, comPort, device, EEData7016x, DeviceTypes.Unicard, Instruments.E4700);
                                                _DeviceList.Add(iDevice);
                                                // Only a 4232H match stops the scan. A 2232H or 232R
                                                // controller is added, but the loop keeps going.
                                                DeviceFound = true;
                                                ftdihelper.Close();
                                                break;
                                        }
                                    }
                                }
                                else // this may/should be for flow but I found it necessary for scc, found out idevice hadnt set the necessary
                                {
                                    switch (device.Type)
                                    {
                                        case FT_DEVICE.FT_DEVICE_2232:
                                            break;
                                        case FT_DEVICE.FT_DEVICE_2232H:
                                            iDevice = new BelradorDeviceModel(0, comPort, device, EEDataFC460, DeviceTypes.Unicard, Instruments.E4700);
                                            _DeviceList.Add(iDevice);
                                            break;
                                        case FT_DEVICE.FT_DEVICE_232R:
                                            iDevice = new BelradorDeviceModel(0, comPort, device, EEData990x, DeviceTypes.Unicard, Instruments.E4700);
                                            _DeviceList.Add(iDevice);
                                            break;
                                        case FT_DEVICE.FT_DEVICE_4232H:
                                            iDevice = new BelradorDeviceModel(0, comPort, device, EEData7016x, DeviceTypes.Unicard, Instruments.E4700);
                                            _DeviceList.Add(iDevice);
                                            break;
                                    }
                                }
                            }
                            ftdihelper.Close();
                        }
                        catch (Exception)
                        {
                            ftdihelper = null;
                        }
                    }
                }
            }
            ftdihelper = null;
            // Always true, like FindDeviceSingleBoard. Success has to be judged from DeviceList.
            return true;
        }
        /// <summary>
        /// Sends a 16-byte request and returns the first reply byte as the board number. The
        /// request starts with 0x80, ends with carriage return 0x0D, and has zeros between. A
        /// return of 0 means failure after three tries. The handle is always closed on return, and
        /// ftdi may be a new instance.
        /// </summary>
        private byte GetBoardNumber(ref FTDI ftdi, uint LocID)
        {
            for (int attempt = 0; attempt < 3; attempt++)
            {
                byte[] request = new byte[16];
                request[0] = 0x80;
                request[request.Length - 1] = 0x0D;
                uint bytes = 0;
                ftdi.Write(request, request.Length, ref bytes);
                DateTime reqDataComplete = DateTime.Now;
                uint numBytesAvailable = 0;
                ftdi.GetRxBytesAvailable(ref numBytesAvailable);
                // Waits until more than 31 bytes are buffered or 500 ms have passed, polling every
                // 5 ms. Only one byte is read after that, however many have arrived.
                while ((numBytesAvailable <= 31) & (DateTime.Now <= reqDataComplete.AddMilliseconds(500)))
                {
                    ftdi.GetRxBytesAvailable(ref numBytesAvailable);
                    System.Threading.Thread.Sleep(5);
                }
                byte[] readBuff = new byte[32];
                if (numBytesAvailable > 0)
                {
                    uint bytesRead=0;
                    ftdi.Read(readBuff, 1, ref bytesRead);
                }
                // A zero byte means nothing was read. A byte of 0x80 is treated as the request
                // coming back, not as a board number.
                if ((readBuff[0] > 0) & (readBuff[0] != 0x80))
                {
                    ftdi.Close();
                    return readBuff[0];
                }
                else
                {
                    // Before retrying, the handle is closed, replaced and reopened at the same
                    // location. This drops any leftover receive data.
                    ftdi.Close();
                    System.Threading.Thread.Sleep(5);
                    ftdi = null;
                    System.Threading.Thread.Sleep(5);
                    ftdi = new FTDI();
                    ftdi.OpenByLocation(LocID);
                }
            }
            // Zero is the failure value, so board number 0 can never be reported as found.
            return 0;
        }
        
        /// <summary>
        /// Sends the WhoAreYou command for "AL" and reports whether any usable first byte comes
        /// back. Retry and close behaviour matches GetBoardNumber. The reply content is not checked
        /// beyond that first byte.
        /// </summary>
        private bool GetIMS(ref FTDI ftdi, uint LocID)
        {
            for (int attempt = 0; attempt < 3; attempt++)
            {
                byte[] request = IMSModel.ConvertToBuffer(IMSCommands.WhoAreYou, "AL", true);
                uint bytes = 0;
                ftdi.Write(request, request.Length, ref bytes);
                DateTime reqDataComplete = DateTime.Now;
                uint numBytesAvailable = 0;
                ftdi.GetRxBytesAvailable(ref numBytesAvailable);
                // The threshold here is 32 bytes, not 31, and there is the same 500 ms limit.
                while ((numBytesAvailable <= 32) & (DateTime.Now <= reqDataComplete.AddMilliseconds(500)))
                {
                    ftdi.GetRxBytesAvailable(ref numBytesAvailable);
                    System.Threading.Thread.Sleep(5);
                }
                byte[] readBuff = new byte[32];
                if (numBytesAvailable > 0)
                {
                    uint bytesRead = 0;
                    ftdi.Read(readBuff, 1, ref bytesRead);
                }
                if ((readBuff[0] > 0) & (readBuff[0] != 0x80))
                {
                    ftdi.Close();
                    return true;
                }
                else
                {
                    ftdi.Close();
                    System.Threading.Thread.Sleep(5);
                    ftdi = null;
                    System.Threading.Thread.Sleep(5);
                    ftdi = new FTDI();
                    ftdi.OpenByLocation(LocID);
                }
            }
            return false;
        }

        #region private functions

        /// <summary>
        /// Single line to get the device count
        /// </summary>
        /// <param name="ftdi"></param>
        /// <returns></returns>
        private uint GetDeviceCount(FTDI ftdi)
        {
            if (ftdi == null) return 0;
            uint numOfDevices = 0;
            Status = ftdi.GetNumberOfDevices(ref numOfDevices);
            return numOfDevices;
        }

        /// <summary>
        /// Single line to get the complete device list
        /// </summary>
        /// <param name="ftdi"></param>
        /// <param name="deviceCount"></param>
        /// <returns></returns>
        private FT_DEVICE_INFO_NODE[] GetDeviceList(FTDI ftdi, uint deviceCount)
        {
            FT_DEVICE_INFO_NODE[] devList = new FT_DEVICE_INFO_NODE[deviceCount];
            Status = ftdi.GetDeviceList(devList);
            return devList;
        }

        /// <summary>
        /// Determine if this device is what we are looking for.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="instrumentName"></param>
        /// <returns></returns>
        private bool GetDoesDeviceMatchInstrumentName(FT_DEVICE_INFO_NODE device, string instrumentName)
        {
            if (device == null) return false;
            if (device.Type == FT_DEVICE.FT_DEVICE_UNKNOWN) return false;
            // An empty or whitespace description never matches, even when instrumentName is empty.
            if (string.IsNullOrWhiteSpace(device.Description)) return false;
            if (device.Description.Contains(instrumentName) == false) return false;
            return true;
        }

        private FT_EEPROM_232R GetEEPROMFT232R(FTDI ftdiHelper)
        {
            FT_EEPROM_232R EEData = new FT_EEPROM_232R();
            ftdiHelper.ReadFT232REEPROM(EEData);
            return EEData;
        }
        private FT_EEPROM_2232H GetEEPROMFT2232H(FTDI ftdiHelper)
        {
            FT_EEPROM_2232H EEData = new FT_EEPROM_2232H();
            ftdiHelper.ReadFT2232HEEPROM(EEData);
            return EEData;
        }
        private FT_EEPROM_2232 GetEEPROMFT2232(FTDI ftdiHelper)
        {
            FT_EEPROM_2232 EEData = new FT_EEPROM_2232();
            ftdiHelper.ReadFT2232EEPROM(EEData);
            return EEData;
        }
        private FT_EEPROM_4232H GetEEPROMFT4232H(FTDI ftdiHelper)
        {
            FT_EEPROM_4232H EEData = new FT_EEPROM_4232H();
            ftdiHelper.ReadFT4232HEEPROM(EEData);
            return EEData;
        }

        /// <summary>
        /// Figure out which port the device is plugged into...
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private Ports GetPort(FT_DEVICE_INFO_NODE device)
        {
            // A 232R has a single port, so it is always A. A 4232H takes its port from the last
            // character of the description. Every other type gives Default.
            switch (device.Type)
            {
                case FT_DEVICE.FT_DEVICE_232R:
                    return Ports.A;
                case FT_DEVICE.FT_DEVICE_4232H:
                    if (device.Description.Last().ToString() == "A") return Ports.A;
                    if (device.Description.Last().ToString() == "B") return Ports.B;
                    if (device.Description.Last().ToString() == "C") return Ports.C;
                    if (device.Description.Last().ToString() == "D") return Ports.D;
                    break;
            }
            return Ports.Default;
        }

        #endregion private functions

        #region Void Private Helper Functions

        /// <summary>
        /// Adds channel A of the board whose number equals boardNumber. It then adds the channel D
        /// from the same chip that answers the identity query. The stop flags allow at most one of
        /// each.
        /// </summary>
        private void Build7016DDeviceList(FTDI ftdiHelper,  FT_DEVICE_INFO_NODE[]  deviceList, string instrumentName, byte boardNumber)
        {
            //Need to exit this if we find the Port!!!!!
            bool deviceAFound = false;
            string deviceASerialNumber = "";
            foreach (FT_DEVICE_INFO_NODE device in deviceList)
            {
                if (deviceAFound) { break; }
                //Look At! If it's not the device we want then KEEP ON GOING!
                BelradorDeviceModel flowChannel = null;
                if (!GetDoesDeviceMatchInstrumentName(device, instrumentName)) { continue; }
                //Now Find the Device A Ports and ComPorts
                if(!deviceAFound) flowChannel = GetBelradorDevice(ftdiHelper, device, Ports.A);
                if (flowChannel == null) { continue; }
                //See if the Flow Channel IDevice can find the Board Number
                // If you failed or flowChannel.BoardNumber does not equal this.BoardNumber continue
                if (flowChannel.BoardNumber == boardNumber)
                {
                    _DeviceList.Add(flowChannel);
                    deviceASerialNumber = device.SerialNumber;
                    deviceAFound = true;
                }
            }
            //Ok we found the A Device what about the IMS Device???
            // Device A Devices Serial Ends with 0 and B ends with 1, so take them off and that's the core IMS SERIALNUMBER!~!~!
            //Theory is there is only One 7016D connected
            if (deviceAFound == false) return; //Error whoa we din't find it


            bool deviceDFound = false;
            // The last character of channel A's serial number is dropped to get the shared chip
            // prefix. Example: "XY120" becomes "XY12". Channel D is expected to carry the same
            // prefix.
            string imsSerial = deviceASerialNumber.Substring(0, deviceASerialNumber.Length - 1);
            foreach (FT_DEVICE_INFO_NODE device in deviceList)
            {
                if (deviceDFound) { return; }
                //Make Sure It's Device D
                BelradorDeviceModel IMS = null;
                // GetBelradorDevice opens D and asks for a board number before the serial is
                // compared. A D channel that does not answer is skipped before the identity check.
                IMS = GetBelradorDevice(ftdiHelper, device, Ports.D);
                if (IMS == null) { continue; } //because if we get out of this with ID whoa!~!~!
                if (!device.SerialNumber.Contains(imsSerial)) { continue; }
                // GetBoardNumber has already closed the handle. GetIMS therefore writes on that
                // closed handle, unless a failed try inside GetBoardNumber left a reopened one.
                if (GetIMS(ref ftdiHelper, device.LocId))
                {
                    _DeviceList.Add(IMS);
                    deviceDFound = true;
                }
            }
           }

        private BelradorDeviceModel GetBelradorDevice(FTDI ftdiHelper, FT_DEVICE_INFO_NODE device, Ports targetPort)
        {
            Ports devicePort = GetPort(device);
            // Any channel other than the target gives null, so one call only builds the requested
            // channel.
            if(!(targetPort==devicePort)) return null ;
            if (devicePort == Ports.Default) return null; //Not FT4232 or FT232, or no device??
            string devicComport = GetDeviceComport(ftdiHelper, device); 
            if (string.IsNullOrWhiteSpace(devicComport)) return null;
            // Opening the device to read its COM port is what lets the board-number query be sent.
            // The query then closes the handle.
            byte boardNumber = GetBoardNumber(ref ftdiHelper, device.LocId);
            if (boardNumber == 0) return null;
            BelradorDeviceModel iDevice = null;
            switch (device.Type)
            {
                case FT_DEVICE.FT_DEVICE_2232H:
                    iDevice = new BelradorDeviceModel(boardNumber, devicComport, device, GetEEPROMFT2232H(ftdiHelper), DeviceTypes.Unicard, Instruments.E4700);
                    break;
                case FT_DEVICE.FT_DEVICE_232R:
                    iDevice = new BelradorDeviceModel(boardNumber, devicComport, device, GetEEPROMFT232R(ftdiHelper), DeviceTypes.Unicard, Instruments.E4700);
                    break;
                case FT_DEVICE.FT_DEVICE_4232H:
                    iDevice = new BelradorDeviceModel(boardNumber, devicComport, device, GetEEPROMFT4232H(ftdiHelper), DeviceTypes.Unicard, Instruments.E4700);
                    break;
                default:
                    return null;           
            }
            iDevice.BoardNumber = boardNumber;
            // Devices with PipeNum 0 are treated as not found.
            if (iDevice.PipeNum != 0) return iDevice;
            return null;
        }

        private string GetDeviceComport(FTDI ftdiHelper,FT_DEVICE_INFO_NODE device)
        {
            string devicComport = "";
            ftdiHelper.OpenByLocation(device.LocId);
            Status = ftdiHelper.GetCOMPort(out devicComport);
            return devicComport;
        }

        public bool Find7016DComports(string instrumentName, byte boardNumber)
        {
            try
            {
                FTDI ftdiHelper = new FTDI();
                uint numOfDevices = GetDeviceCount(ftdiHelper);
                if (numOfDevices == 0) return false;
                FT_DEVICE_INFO_NODE[] devList = GetDeviceList(ftdiHelper, numOfDevices);
                Build7016DDeviceList(ftdiHelper, devList, instrumentName, boardNumber);
                ftdiHelper.Close();
                // Success needs exactly two entries, A and D. Entries left over from earlier
                // searches on the same instance make this check fail.
                if (_DeviceList.Count == 2) return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                System.Diagnostics.Trace.WriteLine(e.StackTrace);
            }
            return false;
        }

        #endregion
    }
}
