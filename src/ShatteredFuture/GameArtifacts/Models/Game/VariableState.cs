/*
 * Stores named true/false flags. An unknown name reads as false, and setting a name adds it or
 * overwrites it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.Game
{
    public class VariableState
    {
        /// <summary>
        /// The attribute makes Json.NET include this private dictionary when serializing and
        /// deserializing.
        /// </summary>
        [JsonProperty]
        private Dictionary<string, bool> variables { get; set; }

        public VariableState()
        {
            this.variables = new Dictionary<string, bool>();
        }

        public void SetVariable(string variable, bool state)
        {
            if (this.variables.ContainsKey(variable))
            {
                this.variables[variable] = state;
            }
            else
            {
                this.variables.Add(variable, state);
            }
        }

        /// <summary>
        /// Dictionary throws on a null key, so the name must not be null.
        /// </summary>
        public bool GetVariable(string variable)
        {
            bool state = false;
            if (this.variables.ContainsKey(variable))
            {
                state = this.variables[variable];
            }
            return state;
        }
    }
}
