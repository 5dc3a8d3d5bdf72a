/*
 * Groups a project's connections by the cable each one is defined on, so callers can list the
 * cables and then ask for each cable's connections. Collect must run first: it fills the shared
 * dictionary that both getters read, and each later call to Collect replaces it.
 */
using System;
using System.Collections.Generic;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;

namespace Quadato.QuariLio.QuickPin.Helpers {

    public class CablesWithConnectionsCollector {

        /// <summary>
        /// Stays null until Collect runs; the getters check for null to detect that Collect has not
        /// been called.
        /// </summary>
        private Dictionary<Cable, List<Connection>> _cableDictionary;

        public void Collect(Project project) {
            if (project == null) { throw new ArgumentNullException("project"); }

            _cableDictionary = new Dictionary<Cable, List<Connection>>();

            var finder = new DMObjectsFinder(project);

            var connectionFilter = new ConnectionsFilter();
            var connections = finder.GetConnections(connectionFilter);

            foreach (var connection in connections) {
                // Connections that have any shielding are left out entirely, so a cable reached
                // only through shielded connections never becomes a key.
                if (connection.Shieldings.Length > 0) {
                    continue;
                }

                var connectionDefPoints = connection.ConnectionDefPoints;
                foreach (var pointOnCable in connectionDefPoints) {
                    var cable = pointOnCable.CableDefinitionLine;
                    // Definition points that are not on a cable are skipped.
                    if (cable == null) { continue; }

                    if (!_cableDictionary.ContainsKey(cable)) {
                        _cableDictionary[cable] = new List<Connection>();
                    }
                    // A connection is added once per definition point, so it can appear more than
                    // once in one cable's list, or in the lists of several cables.
                    _cableDictionary[cable].Add(connection);
                }

            }
        }

        public List<Cable> GetCables() {
            // Throws when called before Collect, even though a project with no matching
            // connections would simply give an empty list.
            if (_cableDictionary == null) { throw new InvalidOperationException("invoke CollectCables first"); }

            var result = new List<Cable>();

            foreach (var pair in _cableDictionary) {
                result.Add(pair.Key);
            }


            return result;
        }

        public List<Connection> GetConnections(Cable cable) {
            if (cable == null) throw new ArgumentNullException("cable");
            if (_cableDictionary == null) throw new InvalidOperationException("invoke CollectCables first");

            // An unknown cable gets a new empty list; a known cable gets the stored list itself,
            // so changes the caller makes to it show up in later calls.
            if (!_cableDictionary.ContainsKey(cable)) return new List<Connection>();

            return _cableDictionary[cable];
        }
    }
}
