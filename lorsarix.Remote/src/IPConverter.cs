/*
 * Expands IPv4 range text into lists of dotted address strings, and lists computer names from a
 * directory domain. Each address is turned into a number so that every address between two ends
 * can be counted out, then turned back into text. The class has only static members and a private
 * constructor.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.DirectoryServices;

namespace lorsarix.Remote
{
    public sealed class IPConverter
    {
        private IPConverter()
        {
        }
        /// <summary>
        /// Adds the expanded addresses from each include line, then removes those from each exclude
        /// line. List.Remove drops only the first match, so an address included twice keeps one
        /// copy. Null or empty text is skipped.
        /// </summary>
        public static string[] RangeToArray(string rangeInclude, string rangeExclude)
        {
            List<string> endList = new List<string>();

            if (!string.IsNullOrEmpty(rangeInclude))
            {
                StringReader sr = new StringReader(rangeInclude);
                for (string nextLine = sr.ReadLine(); nextLine != null; nextLine = sr.ReadLine())
                    endList.AddRange(StrClassC(nextLine));
            }

            if (!string.IsNullOrEmpty(rangeExclude))
            {
                StringReader sr = new StringReader(rangeExclude);
                for (string nextLine = sr.ReadLine(); nextLine != null; nextLine = sr.ReadLine())
                    foreach (string exclude in StrClassC(nextLine))
                        endList.Remove(exclude);
            }

            return endList.ToArray();
        }
        private static string[] StrClassC(string rangeLine)
        {
            List<string> endList = new List<string>();

            string[] range = rangeLine.Split('-');

            if (range.Length - 1 == 0)
            {
                long singleIP = IPStringToNumber(range[0].Trim());
                if (singleIP > 0)
                    endList.Add(IPNumberToString(singleIP));
            }
            else if (range.Length - 1 == 1)
            {
                long initIP = IPStringToNumber(range[0].Trim());
                long finalIP = IPStringToNumber(range[1].Trim());
                // The start must be nonzero and strictly below the end, so a reversed range or one
                // with equal ends yields nothing.
                if (initIP > 0 && initIP < finalIP)
                    for (long i = initIP; i <= finalIP; i++)
                        endList.Add(IPNumberToString(i));
            }
            return endList.ToArray();
        }

        public static long IPStringToNumber(string address)
        {
            IPAddress currentAddress;
            if (IPAddress.TryParse(address, out currentAddress))
                return IPAddressToNumber(currentAddress);

            return 0;
        }

        public static long IPAddressToNumber(IPAddress currentAddress)
        {
            byte[] byteIP = currentAddress.GetAddressBytes();
            return (((long)byteIP[0] << 24) + ((byteIP[1] << 16) + (byteIP[2] << 8))) + byteIP[3];
        }

        public static string IPNumberToString(long numericIP)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", numericIP >> 24, (numericIP >> 16) & 255, (numericIP >> 8) & 255, numericIP & 255);
        }

        /// <summary>
        /// Get convert domain group to IP array
        /// </summary>
        /// <param name="nameDomain">Domain name</param>
        /// <param name="machineFilter">Machine filter (separated by , )</param>
        /// <returns>IPV4 array</returns>
        public static string[] DomainRangeToArray(string nameDomain, string machineFilter)
        {
            // The entry, the searcher and the results hold directory handles, so each is disposed.
            using (DirectoryEntry domainEntry = new DirectoryEntry("LDAP://" + nameDomain))
            using (DirectorySearcher searcher = new DirectorySearcher(domainEntry))
            {
                List<string> computerNames = new List<string>();
                bool isValid = false;

                searcher.Filter = "(objectClass=computer)";

                using (SearchResultCollection searchResults = searcher.FindAll())
                foreach (SearchResult searchResult in searchResults)
                {
                    string computerName = (string)searchResult.Properties["name"][0];
                    // An empty filter accepts every computer. Otherwise the name must equal one of
                    // the comma-separated entries, ignoring case. Entries are not trimmed, so "
                    // PC2" does not match PC2.
                    if (machineFilter.Length > 0)
                    {
                        foreach (string machine in machineFilter.Split(','))
                        {
                            if (computerName.ToUpperInvariant() == machine.ToUpperInvariant())
                            {
                                isValid = true;
                                break;
                            }
                        }
                    }
                    else
                        isValid = true;

                    // The flag is reset after each match so that the next result is tested afresh.
                    if (isValid)
                    {
                        computerNames.Add(computerName);
                        isValid = false;
                    }
                }
                // Returns computer names as found in the directory, not addresses.
                return computerNames.ToArray();
            }
        }
    }
}
