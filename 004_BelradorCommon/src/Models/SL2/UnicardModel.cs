using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Belrador.Common.Support.Formats;

namespace Belrador.Common.Models.SL2 {
    /// <summary>
    /// State of one SL2 Unicard I/O board: six MFCs, two pressure sensors and the switch states.
    /// Input holds the last frame read from the board and Output the command frame for it; the
    /// owner of the serial port fills Input, sets ProcessActual and calls ProcessUnicard on every
    /// poll. The calibration (Gain and Zero of every item) lives in "{filepath}Unicard{board}.xml".
    /// </summary>
    public class UnicardModel : Prism.Mvvm.BindableBase, IUnicardModelMethods {
        #region Frame layout
        // Input, 32 bytes from the board:
        //   [0] address: the board number, or the number + 64 (link-active flag echoed back)
        //   [1..12] MFC1..MFC6 actual, [13..16] Pressure1, Pressure2: 12-bit ADC counts (0..4095),
        //           each as high byte then low byte; the bytes after 16 are not read here
        // Output, 16 bytes to the board; every data byte goes through FormatByte's serial rule
        // (held to 0..255, 13 sent as 12), since 13 (carriage return) ends the frame:
        //   [0] address: the board number, + 64 when SendLinkActive was called since the last frame
        //   [1..6] MFC1..MFC6 set point DACs     [7] solenoid bits   [8] heater bits
        //   [9] GC bits (GC_A 1, GC_B 2)         [10] LED mapping
        //   [11..14] Pressure1 gain, zero, Pressure2 gain, zero      [15] 13, end of frame
        const int INPUT_LENGTH = 32;
        const int OUTPUT_LENGTH = 16;
        const int LINK_ACTIVE = 64;
        const int IN_MFC1 = 1;
        const int IN_PRESSURE1 = 13;
        const int OUT_MFC1 = 1;
        const int OUT_SOLENOIDS = 7;
        const int OUT_HEATERS = 8;
        const int OUT_GC = 9;
        const int OUT_LED = 10;
        const int OUT_PRESSURE1 = 11;
        const int OUT_END = 15;
        const byte END_OF_FRAME = 13;
        #endregion

        static readonly XmlSerializer CalibrationSerializer = new XmlSerializer(typeof(UnicardDataItemModel[]),
            new[] { typeof(UnicardMFCModel), typeof(UnicardPressureSensorModel) });

        readonly byte _BoardNumber;
        readonly string _CalibrationFile;
        byte _HeaterBits;
        bool _IsLinkActive;
        readonly UnicardMFCModel[] _MFCs;
        byte _SolenoidBits;

        public UnicardModel(byte boardNumber, string filepath) {
            _BoardNumber = boardNumber;
            _CalibrationFile = $"{filepath}Unicard{boardNumber}.xml";
            _MFCs = Enumerable.Range(1, 6).Select(i => Forward(new UnicardMFCModel($"MFC{i}", boardNumber))).ToArray();
            Pressure1 = Forward(new UnicardPressureSensorModel("Pressure1", boardNumber));
            Pressure2 = Forward(new UnicardPressureSensorModel("Pressure2", boardNumber));
            LoadCalibrationData();
        }

        public bool GC_A { get; set; }

        public bool GC_B { get; set; }

        public byte[] Input { get; } = new byte[INPUT_LENGTH];

        public byte LEDMappings { get; set; }

        public UnicardMFCModel MFC1 { get { return _MFCs[0]; } }
        public UnicardMFCModel MFC2 { get { return _MFCs[1]; } }
        public UnicardMFCModel MFC3 { get { return _MFCs[2]; } }
        public UnicardMFCModel MFC4 { get { return _MFCs[3]; } }
        public UnicardMFCModel MFC5 { get { return _MFCs[4]; } }
        public UnicardMFCModel MFC6 { get { return _MFCs[5]; } }

        public byte[] Output { get; } = new byte[OUTPUT_LENGTH];

        public UnicardPressureSensorModel Pressure1 { get; }

        public UnicardPressureSensorModel Pressure2 { get; }

        /// <summary>
        /// Set when Input holds a new frame; ProcessUnicard clears it.
        /// </summary>
        public bool ProcessActual { get; set; }

        /// <summary>
        /// Gain and Zero of every item, in file order.
        /// </summary>
        UnicardDataItemModel[] CalibrationItems {
            get { return _MFCs.Concat(new UnicardDataItemModel[] { Pressure1, Pressure2 }).ToArray(); }
        }

        public UnicardMFCModel GetMFC(MFCs mfc) {
            return _MFCs[(int)mfc - 1];
        }

        /// <summary>
        /// Takes a new Input frame addressed to this board into the actual values, then rebuilds
        /// Output from the set points and switch states.
        /// </summary>
        public void ProcessUnicard() {
            if (ProcessActual && (Input[0] == _BoardNumber || Input[0] == _BoardNumber + LINK_ACTIVE)) {
                for (int i = 0; i < _MFCs.Length; i++)
                    _MFCs[i].ActualModel.Value = ReadCount(IN_MFC1 + 2 * i);
                Pressure1.ActualModel.Value = ReadCount(IN_PRESSURE1);
                Pressure2.ActualModel.Value = ReadCount(IN_PRESSURE1 + 2);
            }
            ProcessActual = false;

            Output[0] = (byte)(_IsLinkActive ? _BoardNumber + LINK_ACTIVE : _BoardNumber);
            _IsLinkActive = false;
            for (int i = 0; i < _MFCs.Length; i++)
                Output[OUT_MFC1 + i] = FormatByte.ConvertValueToByteForSerialCommunication(_MFCs[i].SetpointModel.Value);
            Output[OUT_SOLENOIDS] = FormatByte.ConvertValueToByteForSerialCommunication(_SolenoidBits);
            Output[OUT_HEATERS] = FormatByte.ConvertValueToByteForSerialCommunication(_HeaterBits);
            Output[OUT_GC] = FormatByte.ConvertValueToByteForSerialCommunication((GC_A ? 1 : 0) + (GC_B ? 2 : 0));
            Output[OUT_LED] = FormatByte.ConvertValueToByteForSerialCommunication(LEDMappings);
            Output[OUT_PRESSURE1] = FormatByte.ConvertValueToByteForSerialCommunication(Pressure1.Gain);
            Output[OUT_PRESSURE1 + 1] = FormatByte.ConvertValueToByteForSerialCommunication(Pressure1.Zero);
            Output[OUT_PRESSURE1 + 2] = FormatByte.ConvertValueToByteForSerialCommunication(Pressure2.Gain);
            Output[OUT_PRESSURE1 + 3] = FormatByte.ConvertValueToByteForSerialCommunication(Pressure2.Zero);
            Output[OUT_END] = END_OF_FRAME;
        }

        public void HeatersOff() {
            _HeaterBits = 0;
        }

        public void MFCsOff() {
            foreach (UnicardMFCModel mfc in _MFCs)
                mfc.SetpointModel.Value = 0;
        }

        public void SolenoidsOff() {
            _SolenoidBits = 0;
        }

        /// <summary>
        /// Marks the next output frame with the link-active flag, which keeps the board's outputs on.
        /// </summary>
        public void SendLinkActive() {
            _IsLinkActive = true;
        }

        public void StartGC() {
            GC_A = true;
            GC_B = true;
        }

        public void StopGC() {
            GC_A = false;
            GC_B = false;
        }

        public void SaveCalibrationData() {
            using (StreamWriter writer = new StreamWriter(_CalibrationFile))
                CalibrationSerializer.Serialize(writer, CalibrationItems);
        }

        /// <summary>
        /// Takes Gain and Zero from the calibration file, when there is one.
        /// </summary>
        void LoadCalibrationData() {
            if (!File.Exists(_CalibrationFile))
                return;
            UnicardDataItemModel[] saved;
            using (StreamReader reader = new StreamReader(_CalibrationFile))
                saved = (UnicardDataItemModel[])CalibrationSerializer.Deserialize(reader);
            UnicardDataItemModel[] items = CalibrationItems;
            for (int i = 0; i < items.Length && i < saved.Length; i++) {
                items[i].SetGain(saved[i].Gain);
                items[i].SetZero(saved[i].Zero);
            }
        }

        /// <summary>
        /// Raises every change of an item under the item's name, e.g. "MFC1:Value".
        /// </summary>
        T Forward<T>(T item) where T : UnicardDataItemModel {
            item.PropertyChanged += (sender, e) => OnPropertyChanged($"{item.Name}:{e.PropertyName}");
            return item;
        }

        int ReadCount(int index) {
            return Input[index] * 256 + Input[index + 1];
        }
    }
}
