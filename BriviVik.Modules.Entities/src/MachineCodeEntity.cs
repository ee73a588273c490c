/*
 * A wrapper around a details list of machine entries, each pairing a machine_id string with a
 * machine_name string.
 */
using System.Collections.Generic;

namespace BriviVik.Modules.Entities
{
    public class MachineCodeJson
    {
        public List<MachineCodeEntity> details
        {
            get;
            set;
        }
    }

    public class MachineCodeEntity
    {
        public string machine_id
        {
            get;
            set;
        }

        public string machine_name
        {
            get;
            set;
        }
    }
}
