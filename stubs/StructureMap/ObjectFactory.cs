// Stand-in for StructureMap 2.x (not served by the package registry): only the members the web
// app calls. A registry maps a requested type to a concrete type; every instance is built anew
// through the concrete type's greediest public constructor, its arguments resolved the same way.
using System;
using System.Collections.Generic;
using System.Linq;
using StructureMap.Configuration.DSL;

namespace StructureMap
{
    /// <summary>
    /// An interface or abstract type with no registered default throws InvalidOperationException
    /// here, where StructureMap throws its own StructureMapException.
    /// </summary>
    public interface IInitializationExpression
    {
        void AddRegistry<T>() where T : Registry, new();
    }

    public static class ObjectFactory
    {
        private static Dictionary<Type, Type> _defaults = new Dictionary<Type, Type>();

        private class InitializationExpression : IInitializationExpression
        {
            public readonly Dictionary<Type, Type> Defaults = new Dictionary<Type, Type>();

            public void AddRegistry<T>() where T : Registry, new()
            {
                foreach (var pair in new T().Defaults)
                {
                    this.Defaults[pair.Key] = pair.Value;
                }
            }
        }

        public static void Initialize(Action<IInitializationExpression> action)
        {
            var expression = new InitializationExpression();
            action(expression);
            _defaults = expression.Defaults;
        }

        public static T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        public static object GetInstance(Type pluginType)
        {
            Type concrete;
            if (!_defaults.TryGetValue(pluginType, out concrete))
            {
                concrete = pluginType;
            }
            if (concrete.IsAbstract || concrete.IsInterface)
            {
                throw new InvalidOperationException("No default instance is registered for " + pluginType.FullName);
            }
            var constructor = concrete.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => GetInstance(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }
}

namespace StructureMap.Configuration.DSL
{
    public class Registry
    {
        internal readonly Dictionary<Type, Type> Defaults = new Dictionary<Type, Type>();

        public CreatePluginFamilyExpression<T> ForRequestedType<T>()
        {
            return new CreatePluginFamilyExpression<T>(this);
        }
    }

    public class CreatePluginFamilyExpression<T>
    {
        private readonly Registry _registry;

        internal CreatePluginFamilyExpression(Registry registry)
        {
            _registry = registry;
        }

        public CreatePluginFamilyExpression<T> TheDefault
        {
            get { return this; }
        }

        public CreatePluginFamilyExpression<T> Is
        {
            get { return this; }
        }

        public void OfConcreteType<TConcrete>() where TConcrete : T
        {
            _registry.Defaults[typeof(T)] = typeof(TConcrete);
        }
    }
}
