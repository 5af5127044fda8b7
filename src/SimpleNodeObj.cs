/*
 * Plain record of one script node: its index, text and owner, target node indices and strings,
 * kind flags, and the next script's name.
 */
using System.Collections.Generic;

internal struct SimpleNodeObj
{
    public int index;
    public string writtenText;
    public string owner;
    public List<int> nodesTo;
    public List<string> stringsTo;
    public bool isAction;
    public bool isIf;
    public string ifStringIs;
    public bool isChoice;
    public bool isLastNode;
    public string nextScriptName;
    public int hitThisOrder;
}
