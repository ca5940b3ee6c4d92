using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace Selnotor
{
    /// <summary>
    /// Contains several xml methods related to the examination and manipulation of xml files
    /// </summary>
    internal static class XmlDomUtils
    {
      /// <summary>
      /// This function "coerces" the displayed digits in the Value field of an Analog input or
      /// output Selnotor Element to match the DisplayDecimal field.
      /// this function is used after xml initialization.
      /// </summary>
      /// <param name="xml">The xml object to operate with.</param>
      public static void CoercePresicion(XmlDocument xml)
       {
		try
		{
	        // This function "coerces" the displayed digits in the Value field
	        // of an Analog input or output Selnotor Element to match the 
	        // DisplayDecimal field.
		      
				  XmlNodeList nodeList = xml.SelectNodes("//SelnotorElement");
	        
				  // Loop for each Selnotor Element
	        foreach (XmlNode nodeTemp in nodeList)
			  	{
        		if (nodeTemp.SelectSingleNode("./IOType/AnalogOut") != null || 
	        			nodeTemp.SelectSingleNode("./IOType/AnalogIn") != null)
	        	{
	              // Get the Value node of the Selnotor Element
	        		  XmlNode valueNode = nodeTemp.SelectSingleNode("./Value");

				      // Get the value (text) of the Value node
	              string strVal = valueNode.InnerText;
	              
	              // Empty text is treated as zero. When DisplayDecimals is above zero it is
	              // written back as, for example, "0.00". With zero decimals the precisions
	              // already match, so the node stays empty.
	              if (strVal.Length == 0)
			  				{
			  				  strVal = "0";
			  				}
	        
	              // Convert the text of the Value XmlNode to a decimal number
	              double dblVal;
	              // Text that does not parse under the invariant culture is replaced by zero, not
	              // kept.
	              if (!Double.TryParse(strVal, NumberStyles.Float | NumberStyles.AllowThousands,
	                                   CultureInfo.InvariantCulture, out dblVal))
			  				{
			  				  dblVal = 0.0;
			  				}

	              // Get the Selnotor element's proper presicion info
	              string displayDecimalsStr = "";
				        if (nodeTemp.SelectSingleNode("./IOType/AnalogOut") != null)
			  				displayDecimalsStr = "./IOType/AnalogOut/DisplayDecimals";
			  				else
			  				displayDecimalsStr = "./IOType/AnalogIn/DisplayDecimals";
	              // An analog element without DisplayDecimals throws here. The catch then ends the
	              // loop, leaving later elements unformatted.
	              string strDisplayDec_Num = nodeTemp.SelectSingleNode(displayDecimalsStr).InnerText;
	              // Convert.ToInt16 throws on empty or non-numeric text. A negative count skips
	              // the loop below, giving an integer format.
	              int displayDec_Int = Convert.ToInt16(strDisplayDec_Num);
	              
	              // Get the value's presicion
	              int valuePresicion = 0;
	              int foundDecimal = strVal.IndexOf('.');
	              if (foundDecimal == -1)
			  				{
			  				  valuePresicion = 0;
			  				}
	              else
					  	{
					  	  // Precision is the number of characters after the first '.'. For
					  	  // example, "12.345" gives 3. Text without a '.' counts as 0.
					  	  valuePresicion = strVal.Length - (foundDecimal + 1);
					  	}

	              // If the value's presicion is greater or less than the 
	              // DisplayDecimals amount, adjust the value accordling
	              if (valuePresicion != displayDec_Int)
			  				{
			  				  // The format is built from the count. For example, 2 gives
			  				  // "{0:0.00}", so 3.14159 becomes "3.14" and 2.5 becomes "2.50". A
			  				  // count of 0 gives "{0:0}".
			  				  string formatStr = "{0:0";
			  				  for (int i=1; i <= displayDec_Int; i++)
							  	{
							  	  if (i == 1)
									{
									formatStr += ".0";
									}
							  	  else
									{
									formatStr += "0";
									}
							  	}
			  				  formatStr += "}";
			  					
			  				  // Values whose text already has the right number of decimals are
			  				  // never rewritten, so their exact text is kept.
			  				  valueNode.InnerText = String.Format(CultureInfo.InvariantCulture, formatStr, dblVal);
			  					
			  				} // End of "if (valuePresicion != displayDec_Int)"
	              
	        	} // End of "if (nodeTemp.SelectSingleNode("./IOType/AnalogOut") != null || nodeTemp.SelectSingleNode("./IOType/AnalogIn") != null)"
		  		} // End of "foreach (XmlNode nodeTemp in nodeList)"

		  }
	      catch (Exception err)
	      {
	           // Elements rewritten before the failure keep their new text.
	           MessageBox.Show("Error: CoercePresicion() - " + err.Message  + "\n" + err.StackTrace,
	             "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
	      } 
      } // End of public static void CoercePresicion(XmlDocument xml)

      /// <summary>
      /// Checks each element in the XmlDocument for duplicate entries of the searchOn tag.
      /// this may be used to keep element ids and alias values distinct
      /// </summary>
      /// <param name="xml">The xml object to examine</param>
      /// <param name="searchOn">the type of field to look for duplicates of</param>
      /// <param name="flName">the file path of the xml document; errors are written to a file beside it</param>
      public static void CheckForDups(XmlDocument xml, string searchOn, string flName)
      {
		try
	    {
	          // Used to create an .txt file listing the duplicate error
	        List<string> goods   = new List<string>();//these contain ID numbers or Alias names
	        List<string> reports = new List<string>();//already reported about in error file, do not report twice
	        XmlNode      docEl = xml.DocumentElement;
	        XmlNodeList  nodeList = docEl.SelectNodes("//SelnotorElement");
	        string       report        = "Duplicate \"" + searchOn + "\" in file " + flName + "\r\n\r\n";
	        bool         found         = false;

			// Look through the xml file list, each element at a time
	        foreach (XmlNode node in nodeList)
	        {
	              // Get the searchOn value of the SelnotorElement
	              string theValue = node.SelectSingleNode(searchOn).InnerText;
	              
	              // If the curent value is in the goods list, create an error 
	              // report entry for it if it's not already on the list of reported
	              // errors (i.e. encountering it for a third time does not re-report).
	              // If the value is not in the goods list, add it to the goods list.
	              if(goods.Exists(delegate(string item) { return item == theValue; }))
	              {
	                 found = true;
	                 // The reports list keeps a third or later occurrence from listing the same
	                 // group again.
	                 if(!reports.Exists(delegate(string item) { return item == theValue; }))
	                 {
	                     reports.Add(theValue);
	                     // The value is placed inside double quotes. A value that contains a
	                     // double quote makes the expression invalid, and the exception ends the
	                     // check with no file written.
	                     string theNodeSpec = "//SelnotorElement[" + searchOn + "=\"" + 
	                       theValue + "\"]";
	                     // The "//" search matches every element holding the value, including the
	                     // first one already in goods. So a value shared by three elements is
	                     // reported once, listing all three.
	                     XmlNodeList theNodes = docEl.SelectNodes(theNodeSpec);
	                     foreach(XmlNode dblNode in theNodes)
	                     {
	                         report += "ElementName: ";
	                         report += dblNode.SelectSingleNode("ElementName").InnerText;
	                         report += "\r\nElementId: ";
	                         report += dblNode.SelectSingleNode("ElementID").InnerText;
	                         report += "\r\n";
	                     }
	                 }
	              }
	              else
	              {
	                 goods.Add(theValue);
	              }
	        }//foreach node

	        // If the found boolean is true it means duplications have been found. Show  
	        // the user an error box telling them which values are duplicated.
	        if (found == true)
	        {
	              // Write the error report to a .txt file
	              string reportFile = "";
	              // This drops the last four characters, which assumes a three-letter extension:
	              // "lab.xml" becomes "lab duplicate ERRORS.txt". A name shorter than four
	              // characters throws.
	              reportFile = flName.Substring(0, flName.Length - 4) + 
	                " duplicate ERRORS.txt";
	                  // Existence is tested before AppendText, which creates the file, so the
	                  // header is written only once. Later runs append below it.
	                  bool isNew = !File.Exists(reportFile);
	                  StreamWriter sw = File.AppendText(reportFile);
	                  if(isNew)
	                  {
	                     sw.WriteLine("Duplication Errors in File: " + flName + "\r\n"); 
 	                     sw.Write("____________________________");
	                     // The 28 fixed underscores match the length of "Duplication Errors in
	                     // File: ", so the underline spans the whole heading line.
	                     for(int i = 0; i < flName.Length; i++)
	                     {
	                         sw.Write("_");
	                     }
	                     sw.WriteLine("\r\n\r\n");
	                  }
	                  sw.WriteLine(report);
	                  sw.Close();		              
	              
	              // Make a popup message about the error
	              Console.Beep();
	              // These lines are added after the file is written, so they appear only in the
	              // popup.
	              report += "\nThese duplication errors need to be corrected ";
	              report += "in the file: " + flName + "\n\n";
	              System.Windows.Forms.MessageBox.Show("(Errors reported in file: " + 
	                    reportFile + ")\n\n" + report, 
	                    "Selnotor: ERRORS in Configuration File", 
	                    System.Windows.Forms.MessageBoxButtons.OK, 
	                    System.Windows.Forms.MessageBoxIcon.Warning);	                   
	              System.Windows.Forms.MessageBox.Show("It is strongly suggested " + 
	                    "that you exit the Selnotor application and correct the " + 
	                    "duplication errors. The errors are reported in the file: " +
	                    reportFile + ".", 
	                    "Selnotor", 
	                    System.Windows.Forms.MessageBoxButtons.OK, 
	                    System.Windows.Forms.MessageBoxIcon.Information);
	        } // End of " if (found == true)"
		  } // End of try
	      catch (Exception err)
	      {
	           MessageBox.Show("Error: checkForDupID() - " + 
	             err.Message  + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, 
	             MessageBoxIcon.Error);
	      }   
      } // End of public static void CheckForDups(XmlDocument xml, string searchOn, string flName)

      /// <summary>
      /// Until a better idea pops up, empty alias fields shall be set equal to
      /// element name fields
      /// </summary>
      /// <param name="xml">the XmlDocument to examine</param>
      public static void ResolveEmptyAliases(XmlDocument xml)
      {
          try
          {
              XmlNode docEl = xml.DocumentElement;
              XmlNodeList nodeList = docEl.SelectNodes("//SelnotorElement"); 
              for(int i = 0; i < nodeList.Count; i++)
              {
                  // Only exactly empty text is replaced; whitespace is kept. Two elements with the
                  // same name and empty aliases end up with equal aliases. A missing Alias or
                  // ElementName node stops the remaining elements.
                  if(nodeList.Item(i).SelectSingleNode("./Alias").InnerText == "")
                  {
                      nodeList.Item(i).SelectSingleNode("./Alias").InnerText = 
                          nodeList.Item(i).SelectSingleNode("./ElementName").InnerText;
                  }
              }
          }
	      catch (Exception err)
	      {
	           MessageBox.Show("Error: ResolveEmptyAliases() - " + 
	             err.Message  + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, 
	             MessageBoxIcon.Error);
	      }
      }//end of ResolveEmptyAliases

      /// <summary>
      /// Match up the xmlGlobal XmlDocument values with xmlNew XmlDocument matching 
      /// ElementID numbers.
      /// </summary>
      /// <param name="xmlGlobal">XmlDocument object for the tempter object being edited</param>
      /// <param name="xmlNew">XmlDocument object for the tempter object being entered</param>
      public static void ResolveXmlValues(XmlDocument xmlGlobal, XmlDocument xmlNew) 
      {
          try
          {
		  // Lock the global Xml Document, 'xmlGlobal'
	      lock(xmlGlobal)
          {
              XmlNode globalNode = null;
              XmlNodeList nodeList = xmlGlobal.SelectNodes("//SelnotorElement");

              // Grab an individual global SelnotorElement and find its newly-opened
              // companion element
              for (int i = 0; i < nodeList.Count; i++)
              {
                  string elemId = nodeList.Item(i).SelectSingleNode("./ElementID").InnerText;
                  // ElementID is left unquoted, so XPath compares it as a number: an ID of "7"
                  // also matches "07" or "7.0" in xmlNew. The ID must be numeric text. An empty ID
                  // makes the expression invalid.
                  string xPath = "//SelnotorElement[ElementID = " + elemId + "]";
                  // Despite its name, globalNode holds the element from xmlNew that every copy
                  // below reads from. Global elements with no match in xmlNew are left as they
                  // are, and elements found only in xmlNew are ignored.
                  if ((globalNode = xmlNew.SelectSingleNode(xPath)) != null)
                  {
                      // Copy the values of the SelnotorElementWithId node into the Global 
                      // SelnotorElement
                      nodeList.Item(i).SelectSingleNode("./Alias").InnerText = 
                          globalNode.SelectSingleNode("./Alias").InnerText;
                      nodeList.Item(i).SelectSingleNode("./Comment").InnerText = 
                          globalNode.SelectSingleNode("./Comment").InnerText;
                      nodeList.Item(i).SelectSingleNode("./Value").InnerText = 
                          globalNode.SelectSingleNode("./Value").InnerText;
                      nodeList.Item(i).SelectSingleNode("./Unit").InnerText = 
                          globalNode.SelectSingleNode("./Unit").InnerText;
                      
                      // This branch is chosen by the global element's IOType, but every value is
                      // read from the matching element in xmlNew. If that element lacks one of
                      // these nodes, the exception ends the whole method. Fields already copied,
                      // here and in earlier elements, keep their new values.
                      if (nodeList.Item(i).SelectSingleNode("./IOType/AnalogOut") != null)
                      {
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/UserLow").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/UserLow").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/UserHigh").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/UserHigh").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/StartVoltage").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/StartVoltage").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/EndVoltage").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/EndVoltage").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/OptimizeIncrement").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/OptimizeIncrement").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/Increment").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/Increment").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/DisplayDecimals").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/DisplayDecimals").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Current").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Current").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/MasterCmd").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/MasterCmd").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Master").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Master").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Current").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Current").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Value1").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Value1").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Value2").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Value2").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Value3").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Value3").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Value4").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Value4").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Value5").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Value5").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Value6").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Value6").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Value7").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Value7").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/State/Value8").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/State/Value8").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogOut/MasterCmd").InnerText = 
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogOut/MasterCmd").InnerText;
                      }
                      
                      if (nodeList.Item(i).SelectSingleNode("./IOType/AnalogIn") != null)
                      {
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType//AnalogIn/ScaleLow").InnerText =
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogIn/ScaleLow").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogIn/ScaleHigh").InnerText =
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogIn/ScaleHigh").InnerText;
                          nodeList.Item(i).SelectSingleNode(
                              "./IOType/AnalogIn/DisplayDecimals").InnerText =
                              globalNode.SelectSingleNode(
                              "./IOType/AnalogIn/DisplayDecimals").InnerText;
                      }
                      
                      // This compares the whole text content of IOType with "State", so it applies
                      // only when that text is exactly "State".
                      if (nodeList.Item(i).SelectSingleNode("./IOType").InnerText == "State")
                      {
                          nodeList.Item(i).SelectSingleNode("./StateAliases").InnerText = 
                              globalNode.SelectSingleNode("./StateAliases").InnerText;
                      }

		              // Tree placement is copied for every matched element, whatever its IOType.
		              nodeList.Item(i).SelectSingleNode("./Parent").InnerText = 
                          globalNode.SelectSingleNode("./Parent").InnerText;
		              nodeList.Item(i).SelectSingleNode("./Rank").InnerText = 
                          globalNode.SelectSingleNode("./Rank").InnerText;
		              nodeList.Item(i).SelectSingleNode("./Expanded").InnerText = 
                          globalNode.SelectSingleNode("./Expanded").InnerText;
                  }
              }

          }// End of Lock the global Xml Document, 'xmlGlobal'

          }
	      catch (Exception err)
	      {
	           MessageBox.Show("Error: ResolveXmlValues() - " + 
	             err.Message  + "\n"  + err.StackTrace, "Selnotor", MessageBoxButtons.OK, 
	             MessageBoxIcon.Error);
	      }

      } // End of public static void ResolveXmlValues(XmlDocument xmlGlobal, XmlDocument xmlNew)

      /// <summary>
      /// The current index of each xml element in a list is sorted so that their position in
      /// a tree view component is properly remembered.
      /// </summary>
      public static SortedDictionary<int, XmlNode> RankBySibOrder(XmlNodeList xmlNodeListIn, XmlDocument xmlGlbWrkTuneDoc, 
                                                    bool showDisabled, bool showInvis)
      {
        try
        {
        SortedDictionary<double, XmlNode> initialSorted = new SortedDictionary<double, XmlNode>();
            SortedDictionary<int, XmlNode>    toReturn      = new SortedDictionary<int,    XmlNode>();
        
            for(int i = 0; i < xmlNodeListIn.Count; i++)
            {
                XmlNode curNode = xmlNodeListIn.Item(i);
                string enabled = curNode.SelectSingleNode("Enabled").InnerText;
                string visible = curNode.SelectSingleNode("Visible").InnerText;
                // Only the exact text "false" hides an element here. Any other text, including
                // empty, counts as enabled or visible.
                if(!(enabled == "false") || showDisabled)
                {
                if(!(visible == "false") || showInvis)
                      {
                      // Rank must parse as a double under the current culture. Otherwise the catch
                      // shows a box and the method returns null.
                      double rnkCnt = Convert.ToDouble(curNode.SelectSingleNode("./Rank").InnerText);
                      // Tied ranks are bumped by 0.1 until the key is free, so ties keep their
                      // list order. For example, ranks 2, 2, 2 become keys 2, 2.1 and 2.2.
                      while(initialSorted.ContainsKey(rnkCnt))
                      {
                          rnkCnt += .1;
                      }
                      initialSorted.Add(rnkCnt, xmlNodeListIn.Item(i));
                  }
                }
            }// End of for(int i = )
            
	    lock(xmlGlbWrkTuneDoc)
        {
            int tempRankCnt = 1;
          foreach(XmlNode n in initialSorted.Values)
		  {
              // Visible elements are renumbered 1..n with no gaps. For example, ranks 5, 2, 2
              // become 3, 1, 2. Elements filtered out above keep their old Rank, so they may share
              // a number with a renumbered one.
              n.SelectSingleNode("./Rank").InnerText = tempRankCnt.ToString();
              toReturn.Add(tempRankCnt++, n);
		  }
        }//End of lock(xmlGlbWrkTuneDoc)

            return toReturn;
        }
	      catch (Exception err)
	      {
	           MessageBox.Show("Error: RankBySibOrder() - " + 
	             err.Message  + "\n" + err.StackTrace, "Selnotor", 
	             MessageBoxButtons.OK, MessageBoxIcon.Error);
	           // Callers receive null rather than an empty dictionary when anything above throws.
	           return null;
	      }

      }//end of RankBySibOrder()


      /// <summary>
      /// Error is kept apart from No so callers can tell a failed query from a value that is
      /// absent.
      /// </summary>
      public enum XmlValFound {No, Yes, Error};
      /// <summary>
      /// Search the current xml document for the supplied xml element name/value pair.
      /// </summary>
      /// <param name="xmlElmName">Xml element name to look for</param>
      /// <param name="xmlElmValToChk">Value of the element name to look for</param>
      /// <param name="xml">The xml document object to search</param>
      /// <returns>
      /// Entry was found in the xml
      /// Entry was not found in the xml
      /// An error occured
      /// </returns>
      public static XmlValFound FindValueInXML(string xmlElmName, string xmlElmValToChk, 
                                      XmlDocument xml)
      {
	      try
	      {
		      // Consturct the text of the XPath expression to use to search
		      // the current xml document
		      string strPath;
	              // The value is matched as a string in double quotes. A value containing a double
	              // quote, or an invalid element name, throws and yields Error.
	              strPath = "//SelnotorElement[" + xmlElmName + "=\"" + 
	                xmlElmValToChk + "\"]";
	      
	      
		      // Query the current xml document for the entry
	              XmlNode node = xml.SelectSingleNode(strPath);
	              if(node == null)
				  {
	                      return XmlValFound.No;
		      }
	              else
				  {
	                      return XmlValFound.Yes;
				  }
	      }
	      catch (Exception err)
	      {
	           MessageBox.Show("Error: FindValueInXml() - " 
	             + err.Message  + "\n" + err.StackTrace, "Selnotor", 
	             MessageBoxButtons.OK, MessageBoxIcon.Error);
	           // The message box has already been shown, so callers need not report the error
	           // again.
	           return XmlValFound.Error;
	      }

      } // End of public static XmlValFound FindValueInXML(
        // string xmlElmName, string xmlElmValToChk, 
        // XmlDocument xml)
        
      /// <summary>
      /// This method decides whether or not an element has any children.
      /// </summary>
      /// <param name="elmId">The element id of the element to decide for.</param>
      /// <param name="xml">The xml the element is contained within.</param>
      public static bool XmlHasAtLeastOneChild(string elmId,  XmlDocument xml) 
      {
          try
          {   
          bool hasChild  = false;
          // Children name their parent by ElementName, not by ID, so the parent's name is looked
          // up first.
          string strPath = "//SelnotorElement[ElementID=\"" + elmId + "\"]/ElementName";
          XmlNode nodeChkWrk = xml.SelectSingleNode(strPath);
		      // If no element has this ID, nodeChkWrk is null and the exception path returns
		      // false.
		      strPath = "//SelnotorElement[Parent=\"" + nodeChkWrk.InnerText + "\"]";
          XmlNodeList nodeSet = xml.SelectNodes(strPath);
          foreach(XmlNode node in nodeSet)
		    {
		        // A child counts only when both Visible and Enabled are exactly "true". This is
		        // stricter than RankBySibOrder, which excludes only "false".
		        if((node.SelectSingleNode("./Visible").InnerText == "true") &&
		           (node.SelectSingleNode("./Enabled").InnerText == "true"))
		        {
		            hasChild = true;
		            break;
		        }
		    }
		    return hasChild;
		    }
	      catch (Exception err)
	      {
	           MessageBox.Show("Error: HasAtLeastOneChild() - " + 
	             err.Message  + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, 
	             MessageBoxIcon.Error);
	           return false;
	      } 
      } // End of public static bool XmlHasAtLeastOneChild(string elmId,  XmlDocument xml) 
        
      /// <summary>
      /// Determine if potentialDescendant descends from parentToChkFor.  Done from bottom
      /// up using recursion.
      /// </summary>
      /// <param name="parentToChkFor">The parent element to check the lineage of</param>
      /// <param name="potentialDescendant">The potential descendant</param>
      /// <returns>If the potential decendant shares the same bloodline</returns>
      public static bool IsDescendant(string parentToChkFor, string potentialDescendant) 
      {
	      try
	      {
		      string strPath = "//SelnotorElement[ElementName=\"" + 
		                       potentialDescendant + "\"]";
              // A name with no matching element makes node null, and the catch returns false.
              XmlNode node = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(strPath);
	      
		      string parentName = node.SelectSingleNode("Parent").InnerText;
		      // Parent links must reach "Root" or "root" for the walk to stop. Each level adds one
		      // recursive call, with no depth limit.
		      if (parentName == "Root" || parentName == "root")
			  {
		          return false;
			  }
              if (parentName == parentToChkFor)
			  {
		          return true;
			  }
		      else
		      {
		          return IsDescendant(parentToChkFor, parentName);
		      }
	      }
	      catch (Exception err)
	      {
	           MessageBox.Show("Error: IsDecendant() - " + 
	             err.Message  + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, 
	             MessageBoxIcon.Error);
	           return false;
	      }
      } // End of IsDescendant(string parentToChkFor, string potentialDescendant) 

    }// End of class XmlDomUtils
} // End of namespace Selnotor
