// Stand-in for the POS host's own side, for the example and the tests: it puts itself behind
// PluginContext's services, keeps the host log and raises the order changes it is told of.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Resto.Front.Api.Data.Organization;

namespace Resto.Front.Api
{
    public sealed class FrontHost : ILog, IOperationService, INotificationService
    {
        private readonly ITerminal terminal;
        private readonly ITerminalsGroup terminalsGroup;
        private readonly IRestaurant restaurant;
        private readonly Subject<EntityChangedEventArgs<IOrder>> orderChanged = new Subject<EntityChangedEventArgs<IOrder>>();

        /// <summary>
        /// A host without operations leaves PluginContext.Operations null.
        /// </summary>
        public FrontHost(ITerminal terminal, ITerminalsGroup terminalsGroup, IRestaurant restaurant, bool withOperations = true)
        {
            this.terminal = terminal;
            this.terminalsGroup = terminalsGroup;
            this.restaurant = restaurant;
            PluginContext.Log = this;
            PluginContext.Operations = withOperations ? this : null;
            PluginContext.Notifications = this;
        }

        /// <summary>
        /// The host log, a line each: level, then message.
        /// </summary>
        public List<string> Lines { get; } = new List<string>();

        public IObservable<EntityChangedEventArgs<IOrder>> OrderChanged => orderChanged;

        public void ChangeOrder(int number, EntityEventType eventType)
        {
            orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(new Order { Number = number }, eventType));
        }

        public ITerminal GetHostTerminal() => terminal;

        public ITerminalsGroup GetHostTerminalsGroup() => terminalsGroup;

        public IRestaurant GetHostRestaurant() => restaurant;

        public void Info(string message) => Write("Info " + message);

        public void Warn(string message) => Write("Warn " + message);

        public void Error(string message) => Write("Error " + message);

        public void Error(string message, Exception exception) => Write("Error " + message + " " + exception.GetType().Name);

        private void Write(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }
    }

    public sealed class Order : IOrder
    {
        public int Number { get; set; }
    }

    public sealed class Terminal : ITerminal
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public sealed class Restaurant : IRestaurant
    {
        public string Name { get; set; }

        public string DepartmentCode { get; set; }

        public string CompanyName { get; set; }

        public Guid DepartmentId { get; set; }
    }
}
