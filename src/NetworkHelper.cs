/*
 * Converts Vector3 values to and from float arrays and turns objects into bytes and back with
 * BinaryFormatter, for sending over Photon RPCs. Reading bytes goes through a binder that rejects
 * any type outside a short allowed set.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class NetworkHelper {
    /// <summary>
    /// Needs at least three elements; any beyond the third are ignored.
    /// </summary>
    public static Vector3 FloatArrayToVector3(float[] _array){
        Vector3 returnValue = new Vector3();
        returnValue.x = _array[0];
        returnValue.y = _array[1];
        returnValue.z = _array[2];

        return returnValue;
    }

    public static float[] Vector3ToFloatArray(Vector3 _vector){
        float[] returnValue = new float[3];
        returnValue[0] = _vector.x;
        returnValue[1] = _vector.y;
        returnValue[2] = _vector.z;

        return returnValue;
    }

    /// <summary>
    /// The value and everything it holds must be serializable by BinaryFormatter or the call
    /// throws.
    /// </summary>
    public static byte[] Serialize<T>(T _param){
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, _param);
        return ms.ToArray();
    }

    public static T Deserialize<T>(byte[] _param){
         BinaryFormatter bf = new BinaryFormatter();
         bf.Binder = new RestrictedBinder();
         // The bytes are copied into the stream, which is rewound to the start before reading.
         MemoryStream ms = new MemoryStream();
         ms.Write(_param, 0, _param.Length);
         ms.Seek(0, SeekOrigin.Begin);
         T obj = (T)bf.Deserialize(ms);
         return obj;
    }

    // Only lets through simple values and types of the game or the engine when reading remote data.
    private sealed class RestrictedBinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName){
            // Type.GetType is asked not to throw, so an unknown type gives null and is rejected
            // below like a disallowed one.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Type not allowed: " + typeName);
            return type;
        }

        private static bool IsAllowed(Type type){
            // Array types are checked by their element type, so int[][] is judged as int.
            while (type.IsArray)
                type = type.GetElementType();

            // A list of allowed values, such as Undying Hero's hero ids.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                return IsAllowed(type.GetGenericArguments()[0]);

            // Primitives, enums, string, decimal and plain object pass directly.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(object))
                return true;

            Assembly assembly = type.Assembly;
            // Any other type must come from this game's assembly or the one holding Vector3.
            return assembly == typeof(NetworkHelper).Assembly || assembly == typeof(Vector3).Assembly;
        }
    }
}
