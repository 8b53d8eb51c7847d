/*
 * Drives ValleTor's models and error handlers along the program's paths: the pressurize wizard's
 * checks and target psia, and the priority order of the dilution, instrument, flush, spike and
 * manual error handlers. Also covers a method channel's linked concentrations, the fill error
 * ratio, the flow-calibration DAC search, the channel-to-MFC map and XML round trips of the
 * settings files. Most checks compare only the key that Key cuts off before the first '.', so only
 * the numbered part of a message is tested.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Belrador.Common.Infrastructure.Enums;
using Belrador.Common.Models.SL2;
using ValleTor.EnumConverters;
using ValleTor.Enums;
using ValleTor.Models;
using ValleTor.Models.Channels;
using ValleTor.Models.Configuration;
using ValleTor.Models.Flush;
using ValleTor.Models.Instruments;
using ValleTor.Models.Methods;
using ValleTor.Models.Spike;
using ValleTor.Modules.SamplerQA.Models;
using ValleTor.Modules.SystemConfiguration.Models;
using ValleTor.ViewModels.Pressurize;
using ValleTor.ViewModels.Steps.Calibration;
using Xunit;

namespace Belrador.Tests.VT
{
    // ValleTor's view models derive from BelradorViewModelBase or name DesignerProperties, and its
    // models with channels name WPF brushes: none of them can be built or XML-serialised under Mono.
    // These tests take the program's paths through the classes that can.
    public class ValleTorTests
    {
        /// <summary>
        /// Takes the text before the first '.', so "Error: 2. Instrument is not communicating."
        /// gives "Error: 2". An empty message, meaning no error, stays empty.
        /// </summary>
        static string Key(string message) { return message.Length == 0 ? "" : message.Split('.')[0]; }

        // Pressurize: the wizard's checks, run by the view model as the operator fills it in.
        [Theory]
        [InlineData(false, false, false, false, 0, 0, "Error: 420")]   // no container
        [InlineData(true, false, false, false, 0, 0, "Error: 421")]    // glass, neither absolute nor factor
        [InlineData(false, true, true, false, 0, 0, "Error: 423")]     // absolute 0
        [InlineData(true, false, true, false, 30, 0, "Error: 424")]    // glass above 22 psia
        [InlineData(false, true, true, false, 60, 0, "Error: 425")]    // above 50 psia
        [InlineData(false, true, true, false, 10, 14.7, "Error: 426")] // not above the canister's psia
        [InlineData(false, true, true, false, 30, 14.7, "")]
        public void Pressurize_checks_give_the_first_numbered_message(bool glass, bool steel, bool absolute, bool factor, double psia, double initial, string key)
        {
            // Properties are set in the order the operator fills in the wizard. The expected key
            // is the highest-priority message once all of them are set.
            var vm = new PressurizeViewModel();
            vm.PressurizeInitialPsia = initial;
            vm.IsPressurizeGlass = glass;
            vm.IsPressurizeSteel = steel;
            vm.IsPressurizeFactor = factor;
            vm.IsPressurizeAbsolute = absolute;
            vm.PressurizeAbsoluteValue = psia;
            // Worked cases: steel at 30 over a 14.7 psia canister clears every check. At 10 over
            // 14.7 it gives 426, and at 60 over an empty canister it gives 425 for passing 50.
            Assert.Equal(key, Key(vm.PressurizeErrorHandler.GetHighestPriorityErrorMessage()));
        }

        [Fact]
        public void Pressurize_factor_multiplies_the_canister_psia_and_only_offers_factors_under_the_container_limit()
        {
            var vm = new PressurizeViewModel { PressurizeInitialPsia = 10, IsPressurizeGlass = true, IsPressurizeFactor = true };
            vm.IsPressurizeFactor2Checked = true;
            // Factor 2 times the initial 10 psia gives the 20 psia target.
            Assert.Equal(20, vm.PressurizeTargetPsia, 6);
            // For glass, limited to 22 psia, factors 1.5 and 2 (15 and 20 psia) are offered, while
            // 3 and 4 (30 and 40 psia) are not.
            Assert.Equal(new[] { true, true, false, false },
                new[] { vm.IsPressurizeFactor1dot5Enabled, vm.IsPressurizeFactor2Enabled, vm.IsPressurizeFactor3Enabled, vm.IsPressurizeFactor4Enabled });
            Assert.Equal("", vm.PressurizeErrorHandler.GetHighestPriorityErrorMessage());
            vm.IsPressurizeFactor2Checked = false;
            // With factor mode on and no factor checked, 422 is raised.
            Assert.Equal("Error: 422", Key(vm.PressurizeErrorHandler.GetHighestPriorityErrorMessage()));
            vm.IsPressurizeFactor2Checked = true;

            vm.LockPressurize();            // a run started: the target stays
            vm.PressurizeTargetPsia = 40;
            vm.EndPsia = 19.5;
            Assert.Equal(20, vm.PressurizeTargetPsia, 6);
            // Once locked, the target ignores the new 40. The 9.5 is the end psia of 19.5 less the
            // initial 10.
            Assert.Equal(9.5, vm.ActualPsid, 6);
        }

        [Fact]
        public void Pressurize_factor_mode_offers_its_factors_and_a_switch_to_absolute_clears_its_error()
        {
            var vm = new PressurizeViewModel { PressurizeInitialPsia = 10, IsPressurizeGlass = true, IsPressurizeFactor = true };
            Assert.Equal("Error: 422", Key(vm.PressurizeErrorHandler.GetHighestPriorityErrorMessage()));
            Assert.True(vm.IsPressurizeFactor2Enabled);
            // Absolute is turned on before factor is turned off. The value of 21 is under the 22
            // psia glass limit, so no error remains.
            vm.IsPressurizeAbsolute = true;
            vm.IsPressurizeFactor = false;
            vm.PressurizeAbsoluteValue = 21;
            Assert.Equal(21, vm.PressurizeTargetPsia, 6);
            Assert.Equal("", vm.PressurizeErrorHandler.GetHighestPriorityErrorMessage());
        }

        // Method and run: the errors ValidateMethod and the method screen raise, in their order.
        [Fact]
        public void Dilution_errors_are_reported_in_priority_order()
        {
            // Every flag is raised at once, so each flag cleared uncovers the next message in
            // priority.
            var h = new DilutionErrorHandler
            {
                IsNewMethodLoadRequiredError = true, IsMethodAndConfigMismatchError = true, IsStartPsiaAboveTargetPsiaError = true,
                IsMinFinalPsiaError = true, IsMaxFinalPsiaError = true, IsStartPsiaAboveMaxError = true,
                IsStartPsiaOutsideTopOffRangeError = true, IsMinTargetPsidError = true, IsDiluentOnlyError = true, IsDilutionFactorTooLowError = true,
            };
            var seen = new System.Collections.Generic.List<string>();
            Action[] clear =
            {
                () => h.IsNewMethodLoadRequiredError = false, () => h.IsMethodAndConfigMismatchError = false, () => h.IsStartPsiaAboveTargetPsiaError = false,
                () => h.IsMinFinalPsiaError = false, () => h.IsMaxFinalPsiaError = false, () => h.IsStartPsiaAboveMaxError = false,
                () => h.IsStartPsiaOutsideTopOffRangeError = false, () => h.IsMinTargetPsidError = false, () => h.IsDiluentOnlyError = false,
                () => h.IsDilutionFactorTooLowError = false,
            };
            // Each pass records the top message before clearing one flag. The list therefore reads
            // the priority from first flag to last, ending with the empty message once all are
            // clear.
            foreach (var c in clear) { seen.Add(Key(h.GetHighestPriorityErrorMessage())); c(); }
            seen.Add(Key(h.GetHighestPriorityErrorMessage()));
            // Priority does not follow the numbers everywhere: the start-psia-above-max flag (408)
            // outranks the top-off-range flag (407), and the 400 warning outranks every error
            // here.
            Assert.Equal(new[] { "Warning: 400", "Error: 401", "Error: 402", "Error: 403", "Error: 404", "Error: 408", "Error: 407",
                "Error: 405", "Error: 406", "Error: 409", "" }, seen);
            Assert.False(h.IsDilutionError);
        }

        // The instrument watchdog (lost link, max psia) and the flush, spike and manual checks: flag -> numbered message.
        [Fact]
        public void Instrument_flush_spike_and_manual_errors_give_their_numbered_messages()
        {
            var instrument = new InstrumentErrorHandler { IsMaxPsiaExceededError = true };
            Assert.StartsWith("Error: 499. System - Current pressure has exceeded the maximum allowed psia", instrument.GetHighestPriorityErrorMessage());
            instrument.IsNotCommunicatingError = true;  // a lost link outranks the pressure
            Assert.Equal("Error: 2. Instrument is not communicating.", instrument.GetHighestPriorityErrorMessage());
            // ResetAllErrorMessages clears both flags, leaving no message.
            instrument.ResetAllErrorMessages();
            Assert.Equal("", instrument.GetHighestPriorityErrorMessage());

            var flush = new FlushErrorHandler { IsZeroDurationError = true };
            Assert.Equal("Error: 411", Key(flush.GetHighestPriorityErrorMessage()));
            flush.IsNoChannelSelectedError = true;
            // No channel selected (410) outranks zero duration (411).
            Assert.Equal("Error: 410", Key(flush.GetHighestPriorityErrorMessage()));

            var spike = new SpikeErrorHandler { IsNoContainerChosenError = true };
            Assert.Equal("Error: 430", Key(spike.GetHighestPriorityErrorMessage()));
            spike.IsNoChannelSelectedError = true;
            // For spike the higher number wins: no channel (437) outranks no container (430).
            Assert.Equal("Error: 437", Key(spike.GetHighestPriorityErrorMessage()));

            var manual = new ManualErrorHandler { IsNoChannelSelectedError = true };
            Assert.Equal("Error: 440", Key(manual.GetHighestPriorityErrorMessage()));
        }

        // Method edit: a channel's dilution factor and target concentration follow each other; the
        // final concentration follows the final dilution; the diluent (valve 1) takes no factor.
        [Fact]
        public void Method_channel_dilution_factor_target_and_final_concentration()
        {
            var channel = new ChannelMethodModel { ValveNumber = 2 };   // 1000 ppb
            channel.DilutionFactor = 10;
            // 1000 ppb over a factor of 10 is 100. Setting the target to 50 gives back a factor of
            // 1000 / 50 = 20.
            Assert.Equal(100, channel.TargetConcentration, 6);
            channel.TargetConcentration = 50;
            Assert.Equal(20, channel.DilutionFactor);
            Assert.Equal("50 ppb", channel.TargetConcentrationReport);

            channel.InitialPsia = 1; channel.FinalPsia = 25;
            channel.FinalDilution = 25;
            // The final concentration is 1000 ppb over the final dilution of 25, which is 40.
            Assert.Equal(40, channel.FinalConcentration, 6);

            var percent = new ChannelMethodModel { ValveNumber = 3, InitialConcentration = 1, InitialConcentrationLevel = ConcentrationLevels.percent, TargetConcentrationLevel = ConcentrationLevels.percent };
            percent.DilutionFactor = 100;
            // The factor works within the unit: 1 percent over 100 is 0.01 percent.
            Assert.Equal(0.01, percent.TargetConcentration, 6);

            var diluent = new ChannelMethodModel { ValveNumber = 1 };
            var target = diluent.TargetConcentration;
            diluent.DilutionFactor = 10;
            Assert.Equal(target, diluent.TargetConcentration);
            Assert.Equal("Diluent", diluent.Name);
        }

        // Report: the report keeps a copy of the method; an edit of the copy works on the copy alone.
        [Fact]
        public void Method_copy_recalculates_itself_and_leaves_the_original_alone()
        {
            var method = new MethodModel();
            method.Collection.InitializeItems();
            var originalChanges = new System.Collections.Generic.List<string>();
            method.PropertyChanged += (s, e) => originalChanges.Add(e.PropertyName);
            // The copy's listener is attached after DeepClone. The empty originalChanges then
            // shows that a change to the copy never reaches the original's listener.
            var copy = method.DeepClone();
            var copyChanges = new System.Collections.Generic.List<string>();
            copy.PropertyChanged += (s, e) => copyChanges.Add(e.PropertyName);

            copy.Channel2.DilutionFactor = 10;

            Assert.Equal(copy.Channel2.InitialConcentration / 10, copy.Channel2.TargetConcentration, 6);
            Assert.NotEqual(10, method.Channel2.DilutionFactor);
            // Channel changes surface on the method under names of the form "ChannelN:Property".
            Assert.Contains("Channel2:DilutionFactor", copyChanges);
            Assert.Empty(originalChanges);
        }

        // Run: the error ratio written at the end of each channel fill.
        [Theory]
        [InlineData(9.8, 10, 0.02)]
        [InlineData(10, 10.005, 0)]   // under 0.1 % counts as exact
        [InlineData(5, 0, 0)]         // no final psid yet
        public void Channel_fill_error_ratio(double targetPsid, double finalPsid, double ratio)
        {
            var channel = new ChannelMethodModel { ValveNumber = 3, TargetPsid = targetPsid, FinalPsid = finalPsid };
            ChannelMethodHelper.CalculateAndSetErrorRatio(channel);
            // The expected 0.02 is (10 − 9.8) / 10, the gap over the final psid. For 10.005 the
            // ratio is about 0.0005, under 0.001, so it counts as 0. A final psid of 0 also gives
            // 0.
            Assert.Equal(ratio, channel.ErrorRatio, 6);
        }

        // Flow calibration: the DAC search after each fill, pass window 0.06-0.07 psid.
        [Theory]
        [InlineData(0.0, false, 60)]    // no rise: +10
        [InlineData(-0.1, false, 60)]   // pressure fell: +10
        [InlineData(0.03, false, 51)]   // too slow: +1
        [InlineData(0.2, false, 49)]    // too fast: -1
        [InlineData(0.065, true, 50)]
        [InlineData(0.07, true, 50)]    // the window's upper edge
        public void Flow_calibration_adjusts_the_dac_until_the_rise_is_in_the_window(double rise, bool complete, byte dac)
        {
            // 50 is the starting DAC, since every expected DAC is one step away from it.
            var flow = new CalibrateFlowModel(E4700Channels.Channel2, 50, 0.06, 7);
            flow.PressureInitial = 10;
            flow.PressureEnd = 10 + rise;
            // IsComplete judges the rise, PressureEnd minus PressureInitial, and moves the DAC by
            // the step the cases show. A rise inside the window leaves the DAC at 50.
            Assert.Equal(complete, flow.IsComplete());
            Assert.Equal(dac, flow.DAC);
            Assert.False(flow.IsErrored);
        }

        [Fact]
        public void Flow_calibration_stops_with_an_error_when_the_dac_leaves_its_range()
        {
            var flow = new CalibrateFlowModel(E4700Channels.Channel3, 250, 0.06, 7) { PressureInitial = 10, PressureEnd = 10 };
            // No rise asks for the +10 step, but from 250 the model stops instead, keeps the DAC
            // at 250 and names the channel by its number.
            Assert.False(flow.IsComplete());
            Assert.True(flow.IsErrored);
            Assert.Equal(250, flow.DAC);
            Assert.Equal("Channel 3 Error 1: DAC out of max range.", flow.ErrorMessage);
        }

        // Channel 7 is the diluent run a second time: it drives channel 1's hardware.
        [Theory]
        [InlineData(E4700Channels.Channel1, MFCs.One)]
        [InlineData(E4700Channels.Channel6, MFCs.Six)]
        [InlineData(E4700Channels.Channel7, MFCs.One)]
        public void Channels_map_to_board_mfcs(E4700Channels channel, MFCs mfc)
        {
            // The other channels map to their own MFC, as channels 1 and 6 show.
            Assert.Equal(mfc, E4700ChannelsConverter.ToMFCs(channel));
        }

        // The override, system configuration and SamplerQA files, written and read as IOViewModelBase does.
        [Fact]
        public void Override_system_configuration_and_samplerqa_files_read_back_what_was_written()
        {
            var qa = new SamplerQAModel();
            // Defaults are set first, so every value read back except the volume type and the
            // custom volume comes from SetDefaultValues.
            qa.SetDefaultValues();
            qa.CanisterVolumeType = VolumeTypes.Custom;
            qa.CustomVolume = 3210;
            var qaBack = RoundTrip(qa);
            // Boxed values are compared, so each literal carries the property's own type: 20.0 for
            // a double, 5 for an int.
            Assert.Equal(new object[] { 5, 3.5, 20.0, 24.0, 50.0, true, VolumeTypes.Custom, 3210.0 },
                new object[] { qaBack.Canisters, qaBack.FlowRate, qaBack.TotalFlowRate, qaBack.Duration, qaBack.MFCMaxFlowRate, qaBack.IsDurationHours, qaBack.CanisterVolumeType, qaBack.CustomVolume });

            var over = RoundTrip(new InstrumentOverrideModel { IsUnicardOverrideEnabled = true, UnicardComport = 7 });
            Assert.True(over.IsUnicardOverrideEnabled);
            Assert.Equal(7, over.UnicardComport);
            Assert.True(RoundTrip(new SystemConfigurationModel { IsSamplerQAEnabled = true }).IsSamplerQAEnabled);
        }

        /// <summary>
        /// XmlSerializer writes the public read-write properties of a type that has a public
        /// parameterless constructor. The text stays in memory through StringWriter and
        /// StringReader, so no file is touched.
        /// </summary>
        static T RoundTrip<T>(T model)
        {
            var serializer = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            serializer.Serialize(writer, model);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }
    }
}
