// Stand-in for the Fungus flowchart: ExecuteBlock records each block it is asked to run and runs
// the action the scene gave that block; a block the scene lacks logs an error. Variables are
// integers and booleans by name. A block that calls a script's method uses SendMessage, as a
// Fungus "call method" command does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        readonly Dictionary<string, Action> blocks = new Dictionary<string, Action>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly Dictionary<string, bool> booleans = new Dictionary<string, bool>();

        /// <summary>Host: every block name ExecuteBlock was asked to run, in order.</summary>
        public List<string> executedBlocks = new List<string>();

        /// <summary>Host: gives a block the action it runs.</summary>
        public void SetBlock(string blockName, Action action) => blocks[blockName] = action;

        public bool ExecuteBlock(string blockName)
        {
            executedBlocks.Add(blockName);
            if (!blocks.TryGetValue(blockName, out Action action))
            {
                Debug.LogError("Block " + blockName + " does not exist");
                return false;
            }
            action?.Invoke();
            return true;
        }

        public int GetIntegerVariable(string key) => integers.TryGetValue(key, out int v) ? v : 0;
        public void SetIntegerVariable(string key, int value) => integers[key] = value;
        public bool GetBooleanVariable(string key) => booleans.TryGetValue(key, out bool v) && v;
        public void SetBooleanVariable(string key, bool value) => booleans[key] = value;
    }
}
