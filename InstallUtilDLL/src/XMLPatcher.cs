using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace InstallUtilDLL
{
    class XMLPatcher
    {
        private XmlDocument _OutputXMLDoc = new XmlDocument();
        private XmlNode _ParentNode;
        /// <summary>
        /// Builds a new document whose root copies the original root's name and attributes, then
        /// fills it from the merge of both roots' children. The result is the instance's own
        /// document, so an instance serves one call; a second call would try to add a second root
        /// element, which XmlDocument rejects.
        /// </summary>
        public XmlDocument UpdateOriginalXMLWithPatch(XmlDocument originalXML, XmlDocument patchXML, string action)
        {
            try
            {
                XmlNode OriginalXMLParentNode = originalXML.DocumentElement.CloneNode(true);
                XmlNode PatchXMLParentNode = patchXML.DocumentElement.CloneNode(true);
                AddParentNode(OriginalXMLParentNode.CloneNode(false));
                try
                {
                    XMLEnumerator(OriginalXMLParentNode, PatchXMLParentNode, action);

                    return this._OutputXMLDoc;
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Children are matched by the text of their first child, used as a key. Example with
        /// Remove: original children keyed A and B, patch child keyed A. A matches and is dropped,
        /// B has no match and is copied, and the append pass skips patch A, leaving only B.
        /// </summary>
        private void XMLEnumerator(XmlNode oParentNode, XmlNode pParentNode, string action)
        {
            try
            {
                foreach (XmlNode oNode in oParentNode.ChildNodes)
                {
                    bool Found = false;
                    // An original node matching several patch nodes is written once per match.
                    foreach (XmlNode pNode in pParentNode.ChildNodes)
                    {
                        AddNodeBasedOnCondition(oNode, pNode, action, ref Found);
                    }
                    // Original nodes that match no patch node pass through unchanged.
                    if (Found == false)
                        AddNode(oNode);
                }

                /***** For Append *****/
                foreach (XmlNode pNode in pParentNode.ChildNodes)
                {
                    bool Found = false;
                    foreach (XmlNode _pNode in _ParentNode.ChildNodes)
                    {
                        // Every child of both roots must have a first child, or FirstChild is null
                        // and a NullReferenceException follows.
                        if (_pNode.FirstChild.InnerText == pNode.FirstChild.InnerText)
                        {
                            Found = true;
                        }
                    }
                    if (Found == false && !(action.Equals("Remove", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        AddNode(pNode);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Decides how one original/patch pair enters the output and sets found whenever they share
        /// a key, so the caller does not copy the original again.
        /// </summary>
        private void AddNodeBasedOnCondition(XmlNode oNode, XmlNode pNode, string action, ref bool found)
        {
            try
            {
                if (oNode.OuterXml == pNode.OuterXml)
                {

                    // For identical nodes, any action except Remove writes the patch copy. Remove
                    // writes nothing, which deletes the entry.
                    if (!(action.Equals("Remove", StringComparison.InvariantCultureIgnoreCase)))
                        AddNode(pNode);

                    found = true;
                }
                else if (oNode.FirstChild.InnerText == pNode.FirstChild.InnerText)
                {
                    if (!(action.Equals("Remove", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Change replaces the entry with the patch node. Any other action keeps
                        // the original inner content under the patch node's name and attributes.
                        if(!(action.Equals("Change", StringComparison.InvariantCultureIgnoreCase)))
                            UpdateNode((oNode.InnerXml), pNode);
                        else
                            AddNode(pNode);
                    }

                    found = true;

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void AddParentNode(XmlNode parentnode)
        {
            try
            {
                _ParentNode = this._OutputXMLDoc.CreateElement(parentnode.Name);
                AddAttributes(ref _ParentNode, parentnode);
                this._OutputXMLDoc.AppendChild(_ParentNode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void AddAttributes(ref XmlNode outputNode, XmlNode inputNode)
        {
            try
            {
                // Attributes are copied into an array before the loop, so the loop does not depend
                // on the input's live collection.
                XmlAttribute[] attributelist = new XmlAttribute[inputNode.Attributes.Count];
                inputNode.Attributes.CopyTo(attributelist, 0);

                foreach (XmlAttribute item in attributelist)
                {
                    // New attributes are created through the output document, because nodes owned
                    // by another document cannot be appended to it directly.
                    XmlAttribute att = outputNode.OwnerDocument.CreateAttribute(item.Name);
                    att.Value = item.Value;
                    outputNode.Attributes.Append(att);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void AddNode(XmlNode inputNode)
        {
            try
            {
                XmlNode newNode = _OutputXMLDoc.CreateElement(inputNode.Name);
                AddAttributes(ref newNode, inputNode);
                // Empty content is skipped, which leaves newNode as an empty element. Otherwise
                // the InnerXml setter parses the text, so the content must be well-formed XML.
                if (!string.IsNullOrEmpty(inputNode.InnerXml))
                {
                    newNode.InnerXml = inputNode.InnerXml;
                }
                _ParentNode.AppendChild(newNode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void UpdateNode(string innerValue, XmlNode inputNode)
        {
            try
            {
                XmlNode newNode = _OutputXMLDoc.CreateElement(inputNode.Name);
                AddAttributes(ref newNode, inputNode);
                // Unlike AddNode, content is assigned even when empty.
                newNode.InnerXml = innerValue;
                _ParentNode.AppendChild(newNode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
