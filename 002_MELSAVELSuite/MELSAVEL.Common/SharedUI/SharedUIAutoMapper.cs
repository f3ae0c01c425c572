using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>
    /// The one object mapper (AutoMapper) behind SharedUIAutoMapper, SuiteAutoMapper and .Map&lt;T&gt;():
    /// members are matched by name; a map for a new pair of types (or of list element types) is
    /// added the first time it is asked for.
    /// </summary>
    public static class SharedUIAutoMapper
    {
        private static readonly HashSet<(Type, Type)> pairs = new HashSet<(Type, Type)>();
        private static IMapper mapper;

        public static T Map<T>(object source)
        {
            if (source == null) return default;
            var pair = (ElementType(source.GetType()), ElementType(typeof(T)));
            IMapper current;
            lock (pairs)
            {
                if (pairs.Add(pair) || mapper == null)
                    mapper = new MapperConfiguration(cfg => { foreach (var p in pairs) cfg.CreateMap(p.Item1, p.Item2); }).CreateMapper();
                current = mapper;
            }
            return current.Map<T>(source);
        }

        private static Type ElementType(Type type)
        {
            if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type)) return type;
            if (type.IsArray) return type.GetElementType();
            return type.GetInterfaces().Concat(new[] { type })
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0] ?? type;
        }
    }
}
