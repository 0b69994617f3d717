// Stand-in for the POS host's plug-in API (Resto.Front.Api), which no registry serves: only the
// members that the plug-in calls. The host's own side is FrontHost beside this file.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static ILog Log { get; internal set; }

        public static IOperationService Operations { get; internal set; }

        public static INotificationService Notifications { get; internal set; }
    }

    public interface ILog
    {
        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Error(string message, Exception exception);
    }

    public interface IOperationService
    {
        Data.Organization.ITerminal GetHostTerminal();

        Data.Organization.ITerminalsGroup GetHostTerminalsGroup();

        Data.Organization.IRestaurant GetHostRestaurant();
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }
    }

    public interface IOrder
    {
        int Number { get; }
    }

    public enum EntityEventType
    {
        Created,
        Updated,
        Removed
    }

    public class EntityChangedEventArgs<T> : EventArgs
    {
        public EntityChangedEventArgs(T entity, EntityEventType eventType)
        {
            Entity = entity;
            EventType = eventType;
        }

        public T Entity { get; }

        public EntityEventType EventType { get; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Names the licence module that the host checks before it loads the plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface ITerminal
    {
        Guid Id { get; }

        string Name { get; }
    }

    public interface ITerminalsGroup
    {
        Guid Id { get; }

        string Name { get; }
    }

    public interface IRestaurant
    {
        string Name { get; }

        string DepartmentCode { get; }

        string CompanyName { get; }

        Guid DepartmentId { get; }
    }
}
