using System;
using System.Collections;
using System.Text.RegularExpressions;
namespace IP_Range_Deaggregator
{
  // Impelementation of the deagregator component

  class IPRD
  {
    // Possible overlaps between address ranges

    private enum RangesOverlap { Full, Partial, None }

    // Results data

    private string range_start;
    /// <summary>
    /// Together with range_start, the last range that was deaggregated, stored with the lower
    /// address first; used to skip recomputing an identical request.
    /// </summary>
    private string range_end;
    private ResultsNotation notation;
    /// <summary>
    /// Holds either blocks as "a.b.c.d/n" strings in ascending address order or, while resultsReady
    /// is false, error messages.
    /// </summary>
    private ArrayList results;
    private bool resultsReady;

    // Helper functions

    private static bool IsIPSyntaxValid(string ipAddress)
    {
      // Accepts exactly four dot-separated octets from 0 to 255; values below 100 may use one or
      // two digits, so "07" passes but "007" does not.
      Regex r = new Regex(@"^\A(([0-9]{1,2}|1[0-9]{1,2}|2([0-4][0-9]|5[0-5]))\.){3}([0-9]{1,2}|1[0-9]{1,2}|2([0-4][0-9]|5[0-5]))$");
      if (r.IsMatch(ipAddress))
      {
        return true;
      }
      return false;
    }
    private static string ConvertIntPrefixLengthToBinaryNetmask(int prefixLength)
    {
      string ret = "";
      // Twenty-four gives twenty-four '1's followed by eight '0's, which converts to
      // 255.255.255.0.
      for (int i=0; i<prefixLength; ++i)
      {
        ret = ret.Insert (0, "1");
      }
      ret = ret.PadRight(32,'0');
      return ret;
    }
    private static string ConvertIntToBinaryString(int given_int)
    {
      string ret = "";
      // Divides by two and prepends each remainder, so the most significant bit comes first: 6
      // gives "0", then "10", then the final 1 makes "110". There are no leading zeros, and 0
      // yields "0".
      while (given_int > 1)
      {
        if (given_int % 2 == 1)
        {
          ret = ret.Insert (0, "1");
        }
        else
        {
          ret = ret.Insert (0, "0");
        }
        given_int = given_int / 2;
      }
      if (given_int == 1)
      {
        ret = ret.Insert (0, "1");
      }
      else
      {
        ret = ret.Insert (0, "0");
      }
      return ret;
    }
    private static Int64 ConvertBinaryStringToInt(string binaryString)
    {
      Int64 ret = 0;
      char[]	binaryChar = binaryString.ToCharArray();
      int len = binaryChar.Length;
      // Each '1' at position i adds 2^(len-i-1). Int64 holds the full 32-bit range, where all ones
      // is 4294967295.
      for (int i=0; i<len; ++i)
      {
        if (binaryChar[i] == '1')
        {
          ret += (Int64)Math.Pow(2,len-i-1);
        }
      }
      return ret;
    }
    private static string ConvertIPToBinaryString(string IP)
    {
      string ret = "";
      string binaryChunk = "";
      string[] octets = IP.Split('.');
      foreach (string octet in octets)
      {
        binaryChunk = ConvertIntToBinaryString(int.Parse(octet));
        // Each octet is padded to eight bits, so the result is always a fixed 32-character string.
        binaryChunk = binaryChunk.PadLeft(8,'0');
        ret += binaryChunk;
      }
      return ret;
    }
    private static string ConvertBinaryStringToIP(string binaryString)
    {
      string ret = "";
      ret += Convert.ToString(ConvertBinaryStringToInt(binaryString.Substring(0,8)));
      ret += '.';
      ret += Convert.ToString(ConvertBinaryStringToInt(binaryString.Substring(8,8)));
      ret += '.';
      ret += Convert.ToString(ConvertBinaryStringToInt(binaryString.Substring(16,8)));
      ret += '.';
      ret += Convert.ToString(ConvertBinaryStringToInt(binaryString.Substring(24,8)));
      return ret;
    }
    private static string InvertBinaryString(string arg)
    {
      string ret = "";
      for (int i=0; i<arg.Length; ++i)
      {
        if (arg.Substring(i,1) == "0")
        {
          ret += '1';
        }
        else
        {
          ret += '0';
        }
      }
      return ret;
    }
    private static RangesOverlap DoesOneRangeFitOrOverlapWithAnother(string smallStart, string smallEnd, string bigStart, string bigEnd)
    {
      // test if (smallStart;smallEnd)
      //         fits into or overlaps with (bigStart;bigEnd)
      Int64 _smallStart = ConvertBinaryStringToInt(smallStart);
      Int64 _smallEnd = ConvertBinaryStringToInt(smallEnd);
      Int64 _bigStart = ConvertBinaryStringToInt(bigStart);
      Int64 _bigEnd = ConvertBinaryStringToInt(bigEnd);
      // All bounds are inclusive. A first range that spans the whole second one also lands in
      // Partial through the next test.
      if (_smallStart >= _bigStart && _smallEnd <= _bigEnd)
      {
        return RangesOverlap.Full;
      }
      else if (_smallStart < _bigStart && _smallEnd >= _bigStart)
      {
        return RangesOverlap.Partial;
      }
      else if (_smallStart <= _bigEnd && _smallEnd > _bigEnd)
      {
        return RangesOverlap.Partial;
      }
      else
      {
        return RangesOverlap.None;
      }
    }
    private static string GetSubnetSplitPoint(string ipAddress_in, int prefixLength_in)
    {
      string ret = "";
      ret = ConvertIPToBinaryString(ipAddress_in).Substring(0,prefixLength_in);
      ret += "1";
      ret = ret.PadRight(32,'0');
      ret = ConvertBinaryStringToIP(ret);
      return ret;
    }
    // Private deaggregation algo

    private static void DeaggregationRecursion(string First, string Last, ref ArrayList deagg, string CheckIP, int CheckNetmask)
    {
      string checkIP_bin = ConvertIPToBinaryString(CheckIP);
      string smallEnd = checkIP_bin.Substring(0,CheckNetmask).PadRight(32,'1');
      // CheckIP is always a network address (its bits after the prefix are zero), so checkIP_bin
      // is the start of the block.
      switch (DoesOneRangeFitOrOverlapWithAnother (checkIP_bin, smallEnd, First, Last))
      {
        // IP range [checkIP:mask] inside [First:Final]
        case RangesOverlap.Full :
          deagg.Add(CheckIP + '/' + CheckNetmask.ToString());
          break;
        // IP range [checkIP:mask] overlaps [First:Final]
        case RangesOverlap.Partial :
          // A /32 block is one address, so the overlap test only returns Full or None for it and
          // the split stops there.
          if (CheckNetmask < 32)    // Not down to a single IP? => divide further
          {
            DeaggregationRecursion(First, Last, ref deagg, CheckIP, CheckNetmask+1);
            DeaggregationRecursion(First, Last, ref deagg, GetSubnetSplitPoint (CheckIP, CheckNetmask), CheckNetmask+1);
          }
          break;
      }
    }

    // Public part
    // -----------

    public IPRD()
    {
      // With no results and resultsReady false, Results returns an empty array until Deaggregate
      // runs.
      range_start = "";
      range_end = "";
      notation = ResultsNotation.Prefix;
      results = new ArrayList();
      resultsReady = false;
    }
    public void Deaggregate(string newStart, string newEnd)
    {
      // clear result buffer
      if (newStart == "" & newEnd == "")
      {
        results.Clear();
        results.Insert(results.Count, "Start of range value is missing");
        results.Insert(results.Count, "End of range value is missing");
        resultsReady = false;
        return;
      }
      if (newStart == "")
      {
        results.Clear();
        results.Insert(results.Count, "Start of range value is missing");
        resultsReady = false;
        return;
      }
      if (newEnd == "")
      {
        results.Clear();
        results.Insert(results.Count, "End of range value is missing");
        resultsReady = false;
        return;
      }

      // avoid computing the same thing twice
      if (newStart == range_start && newEnd == range_end && resultsReady)
      {
        // A range typed high-to-low was stored swapped, so repeating it in that order recomputes.
        return;
      }

      // clear result buffer
      results.Clear();
      resultsReady = false;

      // check IP formatting
      bool InputOkay = true;
      // Both inputs are checked before returning, so both bad addresses are reported.
      if (!IsIPSyntaxValid(newStart))
      {
        InputOkay = false;
        results.Insert(results.Count, "Invalid IP address: " + newStart);
      }
      if (!IsIPSyntaxValid(newEnd))
      {
        InputOkay = false;
        results.Insert(results.Count, "Invalid IP address: " + newEnd);
      }
      if (!InputOkay)
      {
        resultsReady = false;
        return;
      }

      // proceed with computing
      string b_newStart = ConvertIPToBinaryString(newStart);
      string b_newEnd = ConvertIPToBinaryString(newEnd);
      // The lower value becomes First, since the overlap tests assume start is not above end.
      if (ConvertBinaryStringToInt(b_newStart) <= ConvertBinaryStringToInt(b_newEnd))
      {
        DeaggregationRecursion(b_newStart, b_newEnd, ref results, "0.0.0.0", 0);
        range_start = newStart;
        range_end = newEnd;
      }
      else
      {
        DeaggregationRecursion(b_newEnd, b_newStart, ref results, "0.0.0.0", 0);
        range_start = newEnd;		// if user typed the end
        range_end = newStart;		// of the range first
      }		// ask as if it is correct
      resultsReady = true;
    }	// Deaggregate

    public string[] Results
    {
      get
      {
        string[] retval;
        retval = new string[results.Count];    // first,  copy  the results
        // Error messages contain no '/', so they are returned as they are; the slash parsing below
        // would fail on them.
        if (!resultsReady)
        {
          results.CopyTo (retval);
          return retval;
        }

        // then check notation and add more info to each IP range
        if (notation == ResultsNotation.Prefix)
        {
          results.CopyTo (retval);
        }
        else if (notation == ResultsNotation.Netmask)
        {   // append retval[] with more information if Netmask or Wildcard notation is needed
          results.CopyTo (retval);    // avoid modifying the internal storage
          for (int i=0; i<retval.Length; ++i)
          {
            string aux = retval[i];
            string ip = aux.Substring (0, aux.IndexOf('/'));
            int prefixLength = int.Parse (aux.Substring (aux.IndexOf('/')+1, aux.Length-aux.IndexOf('/')-1));
            retval[i] = ip + "  " + ConvertBinaryStringToIP (ConvertIntPrefixLengthToBinaryNetmask (prefixLength));
          }
        }
        else if (notation == ResultsNotation.Wildcard)
        {   // append retval[] with more information if Netmask or Wildcard notation is needed
          results.CopyTo (retval);    // avoid modifying the internal storage
          for (int i=0; i<retval.Length; ++i)
          {
            string aux = retval[i];
            string ip = aux.Substring (0, aux.IndexOf('/'));
            int prefixLength = int.Parse (aux.Substring (aux.IndexOf('/')+1, aux.Length-aux.IndexOf('/')-1));
            // The wildcard is the inverted netmask, so /24 gives 0.0.0.255.
            retval[i] = ip + "  " + ConvertBinaryStringToIP (InvertBinaryString (ConvertIntPrefixLengthToBinaryNetmask (prefixLength)));
          }
        }

        return retval;
      }
    }
    public ResultsNotation Notation
    {
      get { return notation; }
      set { notation = value; }
    }
    public enum ResultsNotation { Prefix, Netmask, Wildcard }
  } // class IPRD
} // namespace IP_Range_Deaggregator
