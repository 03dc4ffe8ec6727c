// Stand-in for the System.Management members that ValidationWizard.DeviceId calls, because
// Mono's System.Management throws NotImplementedException. It answers a query for
// Win32_ComputerSystemProduct with one instance whose UUID is this machine's own id: the
// firmware's product UUID where it can be read, else the system's machine id.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
  public class ManagementClass
  {
    private readonly string m_class_name;

    public ManagementClass(string className)
    {
      m_class_name = className;
    }

    public ManagementObjectCollection GetInstances()
    {
      var instances = new ManagementObjectCollection();
      if (m_class_name == "Win32_ComputerSystemProduct")
      {
        string uuid = ReadMachineId("/sys/class/dmi/id/product_uuid") ?? ReadMachineId("/etc/machine-id");
        if (uuid != null)
          instances.Add(new ManagementBaseObject("UUID", uuid));
      }
      return instances;
    }

    private static string ReadMachineId(string path)
    {
      try
      {
        Guid id;
        return Guid.TryParse(File.ReadAllText(path).Trim(), out id) ? id.ToString().ToUpperInvariant() : null;
      }
      catch (Exception)
      {
        return null;
      }
    }
  }

  public class ManagementObjectCollection : List<ManagementBaseObject>
  {
  }

  public class ManagementBaseObject
  {
    public ManagementBaseObject(string propertyName, object value)
    {
      Properties = new Dictionary<string, PropertyData> { { propertyName, new PropertyData(value) } };
    }

    public Dictionary<string, PropertyData> Properties { get; private set; }
  }

  public class PropertyData
  {
    public PropertyData(object value)
    {
      Value = value;
    }

    public object Value { get; private set; }
  }
}
