/*
 * Takes a snapshot of HKCU\SOFTWARE\CylaNex at construction as a tree of values, each with its
 * registry kind, and of subkeys. Dispose deletes the whole key and rebuilds it from the tree. If
 * the key did not exist at first, Dispose only deletes it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace MELSAVEL.Tests
{
    /// <summary>
    /// The user's settings key HKCU\SOFTWARE\CylaNex as it was when created; Dispose puts it back,
    /// so the values a test changed and the accounts it added leave no trace on the machine.
    /// </summary>
    public sealed class SavedSettings : IDisposable
    {
        private const string KeyPath = @"SOFTWARE\CylaNex";
        /// <summary>
        /// The snapshot is null when the key is absent.
        /// </summary>
        private readonly Tree saved = Tree.Read(Registry.CurrentUser.OpenSubKey(KeyPath));

        public void Dispose()
        {
            // Deleting the whole tree first removes values and subkeys added since the snapshot.
            // With false, nothing is thrown if the key is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
            if (saved != null)
                using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
                    saved.Write(key);
        }

        private class Tree
        {
            /// <summary>
            /// The kind is kept so that each value is written back with its original registry type.
            /// </summary>
            private readonly Dictionary<string, (object value, RegistryValueKind kind)> values = new Dictionary<string, (object, RegistryValueKind)>();
            private readonly Dictionary<string, Tree> subKeys = new Dictionary<string, Tree>();

            public static Tree Read(RegistryKey key)
            {
                if (key == null) return null;
                // Each opened key, including those opened during recursion, is disposed once it
                // has been read.
                using (key)
                {
                    var tree = new Tree();
                    foreach (var name in key.GetValueNames()) tree.values[name] = (key.GetValue(name), key.GetValueKind(name));
                    foreach (var name in key.GetSubKeyNames()) tree.subKeys[name] = Read(key.OpenSubKey(name));
                    return tree;
                }
            }

            public void Write(RegistryKey key)
            {
                foreach (var value in values) key.SetValue(value.Key, value.Value.value, value.Value.kind);
                foreach (var subKey in subKeys)
                    using (var sub = key.CreateSubKey(subKey.Key))
                        subKey.Value.Write(sub);
            }
        }
    }
}
