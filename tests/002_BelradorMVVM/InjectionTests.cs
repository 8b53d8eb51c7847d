/*
 * Checks the command injection and validation helpers. FileCommandsInjector publishes one
 * CommandInjectionEvent per command of an IFileCommands, and ProcessCommandsInjector publishes a
 * whole ProcessCommands set, each tagged with the filter and process group given to its
 * constructor. BindableValidator keeps DataAnnotations errors per property and can clamp range
 * values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Belrador.MVVM.Commands;
using Belrador.MVVM.Models.Base;
using Belrador.MVVM.Modules.CommandInjection.Events;
using Belrador.MVVM.Modules.CommandInjection.Models;
using Belrador.MVVM.Modules.FileCommands;
using Belrador.MVVM.Process.Commands;
using Prism.Events;
using Xunit;

namespace Belrador.Tests.MVVM
{
    public class InjectionTests
    {
        class Files : IFileCommands
        {
            public BelradorCommand LoadCommand { get; } = new BelradorCommand(o => { });
            public BelradorCommand LoadDefaultCommand { get; } = new BelradorCommand(o => { });
            public BelradorCommand SaveCommand { get; } = new BelradorCommand(o => { });
            public BelradorCommand SaveDefaultCommand { get; } = new BelradorCommand(o => { });
        }

        /// <summary>
        /// PropertyChanged is never raised. Count starts at 0, below Range(1, 10), and Name starts
        /// at null, against Required, so a fresh instance fails on both.
        /// </summary>
        class Entity : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            [Range(1, 10)] public int Count { get; set; }
            [Required] public string Name { get; set; }
        }

        [Fact]
        public void FileCommandsInjector_PublishesEachCommandByNameUnderViewModelAndGroup()
        {
            var ea = new EventAggregator();
            var heard = new Dictionary<string, CommandInjectionEventArgs>();
            // Results are keyed by CommandName, so a count of 4 proves four distinct names, each
            // the name of the property that holds the command.
            ea.GetEvent<CommandInjectionEvent>().Subscribe(e => heard[e.CommandName] = e);
            var files = new Files();

            new FileCommandsInjector(ea, "Method", "Files").SetValue(files);

            Assert.Equal(4, heard.Count);
            Assert.Same(files.SaveDefaultCommand, heard["SaveDefaultCommand"].Value);
            Assert.Same(files.LoadCommand, heard["LoadCommand"].Value);
            Assert.Equal("Method", heard["SaveCommand"].Filter);
            Assert.Equal("Files", heard["LoadDefaultCommand"].ProcessGroup);
        }

        [Fact]
        public void ProcessCommandsInjector_HandsOnTheCommandSet()
        {
            var ea = new EventAggregator();
            ProcessCommandsInjectionEventArgs heard = null;
            ea.GetEvent<ProcessCommandsInjectionEvent>().Subscribe(e => heard = e);
            // The first delegate is the process body and the second gates StartCommand, as
            // ProcessTests shows.
            var commands = new ProcessCommands(o => true, () => true);

            using (var injector = new ProcessCommandsInjector(ea, "Flush", "Core"))
                Assert.True(injector.SetValue(commands));

            Assert.Same(commands, heard.Value);
            Assert.Equal("Flush", heard.Filter);
            Assert.Equal("Core", heard.ProcessGroup);
        }

        [Fact]
        public void Validator_KeepsDataAnnotationErrors_AndClampsRangeWhenPrevented()
        {
            var entity = new Entity();
            var validator = new BindableValidator(entity);
            var changed = new List<string>();
            validator.ErrorsChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.False(validator.ValidateProperties());
            Assert.Equal(new[] { "Count", "Name" }, new SortedSet<string>(validator.Errors.Keys));
            entity.Name = "x";
            Assert.True(validator.ValidateProperty("Name"));
            Assert.Empty(validator["Name"]);
            // Three ErrorsChanged events in all are expected, across the failing pass over both
            // properties and the passing check of Name.
            Assert.Equal(3, changed.Count);

            validator.PreventInvalidRangeValues();
            entity.Count = 50;
            Assert.True(validator.ValidateProperty("Count"));
            // With clamping on, 50 is set back to the range maximum of 10, so the check then
            // passes.
            Assert.Equal(10, entity.Count);
        }
    }
}
