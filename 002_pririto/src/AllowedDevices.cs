/*
 * Decides whether the running device is in a fixed internal set. In the editor it always answers
 * true. Elsewhere it matches the plugin's device id against deviceIds, then the MAC address
 * against allowedAddresses. The first answer outside the editor is cached in two static flags, so
 * later calls skip the plugin entirely. AllowedId turns that answer into a label, and
 * TrackingAllowed is a separate static switch that SwitchDevice turns on.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AllowedDevices
{
    /// <summary>
    /// Starts false, and SwitchDevice is the only code in this class that changes it.
    /// </summary>
    public static bool TrackingAllowed = false;

    public static void SwitchDevice()
    {
        TrackingAllowed = true;
    }

    // Check if it is our allowed device for the build.
    // It uses basically list of allowed wifi addresses and/or android ids.

    // allowedAddresses contains list of wifi MAC addresses
    // Devices with any of these MAC addresses are company devices.
    public static readonly List<string> allowedAddresses = new List<string>() {
        "1C:99:4C:46:27:1C",
        "00:23:76:94:6E:86",
        "5C:0A:5B:67:C2:F1",
        "6C:F3:73:13:C2:A5",
		"88:32:9B:E3:34:63",
		"98:d6:f7:62:b4:0c",
		"f0:a2:25:e2:26:88",
		"98:4B:4A:1C:8E:B2",
		"F0:6B:CA:B5:A9:81",
		"F0:E7:7E:BB:82:92",
		"10:68:3F:8A:3A:44",
		"10:BF:48:C9:F2:BB",
		"E0:CB:1D:5B:B8:4B",
		"78:E8:B6:41:28:EB",
		"E8:92:A4:F6:11:0D",
		"E0:CB:1D:1A:A2:6B",
		"24:5F:DF:C0:1D:68",
		"88:32:9B:F5:AA:2F",
		"84:7A:88:1C:64:9A",
		"E8:99:C4:6A:40:7B",
		"88:32:9B:F5:AA:2F",
		"90:18:7C:00:C4:79",
		"10:A5:D0:64:E4:D9",
		"40:B0:FA:68:4C:77",
		"FC:19:10:7D:29:43",
		"CC:3A:61:0E:3D:12",
		"24:5F:DF:C8:C5:AD",
		"C0:BD:D1:93:87:91",
		"F0:4F:7C:CE:B6:85",
		"C4:21:C8:69:4A:9F",
		"C0:BD:D1:7C:08:D9",
		"60:A4:4C:B7:34:CD",
		"00:BB:3A:3B:9E:9B",
		"10:AE:60:0E:D0:5B",
		"38:AA:3C:77:D1:15",
		"C0:BD:D1:1D:8C:FB",
		"10:AE:60:11:29:A3",
		"34:23:BA:ED:67:46",
		"E8:99:C4:BC:5B:EF",
		"E4:F8:EF:36:6B:BB",
		"34:23:BA:64:6D:9C",
		"34:4D:F7:5E:2B:97",
		"F0:25:B7:26:9F:EE",
		"00:EE:BD:C3:5B:3D",
		"00:BB:3A:59:31:01",
		"D4:97:0B:51:26:10",
		"10:0E:2B:B1:F9:3C",
		"90:18:7C:EA:5F:C6",
		"38:AA:3C:52:76:BF",
		"E4:58:E7:27:66:E4",
		"B4:CE:F6:81:7B:EF",
		"48:5A:3F:85:B5:2E",
		"A0:91:69:F0:9A:61",
		"E8:99:C4:24:6C:25",
		"F0:27:2D:2E:C0:36",
		"F0:27:2D:B0:CC:2F",
		"74:C2:46:72:AD:12",
		"90:B6:86:CD:2B:EE",
		"78:4B:87:D4:37:3C",
		"A0:02:DC:C3:B6:6F",
		"1C:99:4C:62:18:F8",
		"B4:CE:F6:08:34:49",
		"CC:3A:61:80:3E:8C",
		"3C:A1:0D:8E:B5:02",
		"a0:91:69:d1:10:e6",
		"C0:BD:D1:93:87:91",
		"E4:F8:EF:36:6B:BB",
		"78:4B:87:D4:37:3C",
		"40B395AEF98D"

    };

    // allowedIDFAs contains list of IDFA ids.
    // Devices with any of these ids are company devices.
    public static readonly List<string> allowedIDFAs = new List<string>() {
        "37A515AA-E3A7-41D2-8A4F-80CBF0833198",
        "9913B365-F1B6-41C7-9C00-EADEAF4B6DB7",
        "FB2CD42A-2D64-4255-8E08-F4B5690A0C3F",
        "D6717EF8-DD75-4E63-A7B1-2F25B525A811",
        "B51F93CB-365F-4F54-A3F9-5D7EEBBDCF2B",
        "D081B440-776C-4706-9483-DD7D225DA60B",
        "0A941AE9-B1A3-47B2-B01B-48CDC105F960",
        "ED0808D6-6BF4-4735-881A-421C1B380985",
        "72ED65AE-FADF-496D-AFEA-CE5BF9645643",
        "C5D2087A-8A1C-4B00-95B4-E7C4871FAAA7",
        "140CF2BB-6DAA-409E-97B2-1572A1228DA8",
        "DC634C02-B82D-4E1D-A1B9-BD0645F2EFC0",
        "92210678-9229-4B78-A46C-1668DBC8F00A",
        "4DF07ADF-0F8B-4646-99D0-E9FD28B622B7",
        "24287E3C-991E-4BD4-ACE0-838C3CB90A55",
        "86DDED1E-534F-480E-A813-78E85FF8AC27",
        "71437F88-2BC9-443B-A903-B2127224DDB1",
        "1413B11E-C50E-4936-893B-16107F136DB7",
        "1E1C4C76-9F39-41A3-85C1-AB8937518D2E",
        "AB2FCB81-2209-4D19-B466-EF06F14FB963",
        "172FD992-2FA2-4F95-9BDD-23C59DCEBFB8",
        "8129007F-8CE4-40BD-A4DD-646D7A101EAD",
        "DCE07F93-8E89-487F-A8A7-3E4009DF8551",
        "1B77A644-AA2C-4F1D-87B0-6C799A91AD7D",
        "E910C478-C6DF-478C-8A69-3204A555250C",
        "ADD1ED01-355A-490B-8847-3C5C520AEDA0",
        "F4665F82-0B54-4430-AB4B-B8CEACF5E0A7",
        "DF16AC4C-F1D6-41D4-8607-4258C84187B4",
        "CAE5482D-907D-47C0-A7B4-F38E01C6F223",
        "CC6BB951-3295-433C-9E7B-816C933E8010",
        "56F7C96A-6D5E-4CE0-B6A3-94FDCCD00D07",
        "993A52E2-458A-4B3C-BCB1-D9BDB6C6CFEA",
        "FE0627A4-4320-418A-BE98-9D3C725C2118",
        "2E6A518A-BB13-4E07-9EEF-00E0BF27005A",
        "CAE5482D-907D-47C0-A7B4-F38E01C6F223",
        "AC9EE3AC-B3B2-472E-A230-A341161D0A25",
        "ACE1D0E5-C3AB-4141-9631-D001F08D20E5",
		"EDB43397-8FD6-4E78-A454-05176DC8A06A"
	};

    //Device ids List
    //Devices with any of these ids are company devices.
    private static List<String> deviceIds = new List<string>(){
    "an-dc8bf509fef6164f",
    "an-b383c82cb3db4f7",
    "an-9e89aea72657d896",
    "an-449369ad55c02c80",
    "an-343185cfa8c38d98",
    "an-c823e91cefcdc052",
    "an-e8a8276e211fd06e",
    "an-f6c4b5055a49754b",
    "an-561784681bfcae82",
    "an-a7d942958c8deb1b",
    "an-9a80020aa93d8573",
    "an-448ba2fcd2f1a49c",
    "an-f19f32440c6f59c0",
    "an-cba61fc7d1534ebc",
    "an-b8ae55809beff8a0",
    "an-f16192edcbcf446b",
    "an-2e0533641fb9f6c" ,
    "an-b4ddffb456fb7a02",
    "an-4d6cf10c3202c55e",
    "an-9d0690e6ea9a26fa",
    "an-6deb065485ec7f18",
    "an-1db54299165cbd6b",
    "an-fadcf1bdcde89e6d",
    "an-d8b78ac439943737",
    "an-f16192edcbcf446b",
    "an-343185cfa8c38d98",
    "an-ab63e0d3eb7a57f3",
    "an-44aff8996e4ad601",
    "an-bbbece9e173e4b4",
    "an-125f8c4298c08afd",
    "an-1db54299165cbd6b",
    "an-51387dfbb1535817",
    "an-bfdc8dc29263ee3e",
    "an-6afa00144526e42a",
    "an-7e3769f2d956784a",
    "an-4a06fe96c0118a1"
    };

    /// <summary>
    /// cached says whether cachedValue holds a result. ReturnType is the only place that sets them,
    /// always together, and nothing here clears them, so the first answer holds for the rest of the
    /// process.
    /// </summary>
    private static bool cached = false;
    private static bool cachedValue = false;

    // Init function to initialize allowedAddresses.
    // Use it only in case of the need.
    public static void Init(List<string> allowedDeviceIds)
    {
    }

    /// <summary>
    /// Checks run in this order: editor, cache, device id, MAC. Because the editor check comes
    /// before the cache, editor runs return true without ever writing the cache.
    /// </summary>
    public static bool CompanyDevice()

    {
        if (Application.isEditor)
        {
            return true;
        }

        if (cached)
        {
            return cachedValue;
        }

        // List.Contains is an exact, case-sensitive match, unlike the MAC comparison below. A
        // device found here returns before any MAC is read.
        string allowedId = DeviceIdPlugin.GetDeviceId ();

		if (deviceIds.Contains (allowedId)) {
			return ReturnType (true);
		}

        // The comparison below ignores case anyway, so aa:bb:cc:dd:ee:ff matches
        // AA:BB:CC:DD:EE:FF. Separators must still match, so an entry written without colons only
        // matches a MAC returned in that same form. A null MAC from the plugin would throw here
        // before anything is cached.
        string mac = DeviceIdPlugin.GetMacAddress().ToUpper();
        if (allowedAddresses.Exists(address => string.Equals(address, mac, StringComparison.OrdinalIgnoreCase)))
        {
            return ReturnType(true);
        }

        return ReturnType(false);
    }

    /// <summary>
    /// Every non-editor return from CompanyDevice passes through here, so the first result decides
    /// every later call.
    /// </summary>
    private static bool ReturnType(bool value)
    {
        cachedValue = value;
        cached = true;
        return cachedValue;
    }

    /// <summary>
    /// Calls CompanyDevice, and when it returns true reads the MAC from the plugin again. A device
    /// matched only by device id still reports its MAC here, not the id that matched.
    /// </summary>
    public static string AllowedId
    {
        get
        {
            if (!CompanyDevice())
            {
                return "AllowedId: None";
            }
            else
            {
                return String.Format("AllowedId: mac {0}", DeviceIdPlugin.GetMacAddress().ToUpper());

            }
        }
    }
}
