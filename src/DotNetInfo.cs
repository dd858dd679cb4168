/*
 * Wraps one .NET object for a native host that passes names and values as byte strings and refers
 * to objects by numeric id. It can also wrap just a type when no instance can be made. The
 * pointer-taking constructor loads an assembly and a type, offering pick lists when either is "*".
 * It builds the instance from host arguments through convertArgs. Given a parent window and a type
 * with a Handle property, it hosts the instance in a borderless child form reparented into that
 * window. Fields, properties and methods are reached by name under bindingAttr_. Host values
 * become .NET values in convertInput, and values go back through outputObject, which writes text
 * or registers any other object as a new wrapper in ObjList and hands out its id. Each buffer
 * getter is called twice, first with a null buffer to learn the size and then with a buffer of
 * that size, while events map onto 500 static handlers that forward to Module1's callback.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class DotNetInfo : IDisposable
{
    /// <summary>
    /// Slot table for event subscriptions. Index i belongs to the static handler EventHandler{i},
    /// so these 500 entries match the 500 handlers below one for one. A null entry is a free slot,
    /// and a filled one holds the event name that the host receives when that handler fires.
    /// </summary>
    public string[] SubscribedEventNames = new string[500];
    /// <summary>
    /// Flags for every lookup of fields, properties and methods by name. IgnoreCase is on at start,
    /// so "text" finds a member named Text. SetCaseSensitivity clears or restores only that bit.
    /// convertArgs and safeGetProperty read the same bit for their own name comparisons.
    /// </summary>
    private BindingFlags bindingAttr_ = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;
    private Assembly assembly_;
    /// <summary>
    /// Text of the last .NET exception recorded by setExceptionMsg. It is kept for GetExceptionMsg
    /// until the next recorded failure overwrites it, so it may describe an older call.
    /// </summary>
    private string exceptionMsg_;
    /// <summary>
    /// 1 when the instance is shown in form_ inside a host window and 0 otherwise. It is held as an
    /// int because the host reads it through HasWindow.
    /// </summary>
    private int hasWindow_;
    /// <summary>
    /// Number by which the host names this wrapper, copied from the static count_ once construction
    /// succeeds. Since count_ starts at 0 and is raised before it is copied, the first wrapper gets
    /// 1.
    /// </summary>
    private ulong id_;
    /// <summary>
    /// Results of InvokeMethod, filed under the id that InvokeMethod returns. Each result stays
    /// here until GetMethodResult writes it into a host buffer.
    /// </summary>
    private readonly MethodResults methodResults_ = new MethodResults();
    /// <summary>
    /// The wrapped object. It stays null for an abstract type or for a reference type without
    /// public constructors, so that only static members can be read, set or called.
    /// </summary>
    private object instance_;
    private Type type_;
    /// <summary>
    /// Borderless child form that holds the control. It is set only when hasWindow_ becomes 1 and
    /// stays null otherwise, which GetWindow and SetCoordinates test before using it.
    /// </summary>
    private Form form_;

    /// <summary>
    /// Wraps an object that already exists, the way wrapObject does for values handed to the host.
    /// No window is made here and no conversion runs. The id is the next counter value, so it
    /// equals what GetNextId reported just before, as long as no other wrapper was built in
    /// between.
    /// </summary>
    public DotNetInfo(Assembly assembly, Type type, object instance)
    {
        assembly_ = assembly;
        type_ = type;
        instance_ = instance;
        hasWindow_ = 0;
        DotNetInfo.count_ += 1;
        id_ = count_;
    }

    /// <summary>
    /// Builds a wrapper from host strings. dll is a file path, an assembly name with or without
    /// ".dll", or "*" for a pick list. name is a full type name or "*". Constructor arguments go
    /// through convertArgs, while parent and windowRect place a control in the host's window. Each
    /// failure throws with a short message, and failed construction also keeps the .NET detail in
    /// exceptionMsg_.
    /// </summary>
    public unsafe DotNetInfo(sbyte* dll, sbyte* name, tag_dotNetArgs* arguments, HWND__* parent, tagRECT windowRect)
    {
        // The actual process that creates this object is the host process (myprog.exe): very important!
        ConstructorInfo[] constructors;

        // Both host strings are read up to their first NUL byte.
        string dllString = new string(dll);
        string nameString = new string(name);
        // Both stay null until convertArgs fills them with the chosen constructor's parameter
        // types and converted values.
        Type[] argTypes = null;
        object[] args = null;

        // A backslash marks a file path, which is loaded from that file as it stands. Anything
        // else is taken as an assembly name.
        if (dllString.Contains("\\"))
        {
            // LoadFrom should only be used for debugging, since it loads dll's accessible to the host process:
            assembly_ = Assembly.LoadFrom(dllString);
        }
        else
        {
            /* The LoadWithPartialName method is deprecated and is not supported.
             * If you specify a partial assembly name and run your application on the .NET 6.0 or newer runtime,
             * you will get a FileNotFoundException with error code 0x8007000B */
            if (dllString == "*")
            {
                //Bring up a dll selection form:
                dllString = selectAssemblyDialog();
            }
            // LoadWithPartialName takes an assembly name rather than a file name. The test ignores
            // case, so "System.Xml.DLL" becomes "System.Xml", while "System.Xml" passes through
            // untouched.
            if (dllString.EndsWith(".dll", StringComparison.CurrentCultureIgnoreCase))
            {
                dllString = dllString.Remove(dllString.Length - 4);
            }
            assembly_ = Assembly.LoadWithPartialName(dllString);
        }
        // Both load branches end here, so a failed name lookup reports the name after the ".dll"
        // trim, and a failed path reports the path.
        if (assembly_ == null)
        {
            // This message names only the DLL. exceptionMsg_ is not set on this path.
            throw new System.Exception("Could not find/load DLL: " + dllString);
        }

        // The class pick list reads assembly_, which is why the type is chosen only after the
        // assembly has loaded.
        if (nameString == "*")
        {
            //Bring up a class selection form:
            nameString = selectObjectDialog();
        }
        //Retrieve system type from the assembly
        type_ = assembly_.GetType(nameString);
        // Assembly.GetType matches the namespace-qualified name with exact case. "Button" alone
        // finds nothing where "System.Windows.Forms.Button" is meant, and that ends here.
        if (type_ == null)
        {
            throw new System.Exception("Could not find/load object: " + nameString);
        }

        // Only public instance constructors are listed. A value type may report none and still be
        // created by Activator with its default value, which is why the test below exempts value
        // types.
        constructors = type_.GetConstructors();
        if ((type_.IsAbstract) || (constructors.GetLength(0) == 0 && !(type_.IsValueType)))
        {
            // With no instance, reading, setting or calling an instance member later fails through
            // reflection and is reported by that call. Static members still work with a null
            // target.
            instance_ = null;   //No Constructor Found
        }
        else
        {
            // Called outside the try, so a failure here throws convertArgs' own message and leaves
            // exceptionMsg_ unchanged. With no host arguments it simply yields empty arrays.
            convertArgs(null, arguments, ref argTypes, ref args);
            try
            {
                // Activator picks the public constructor whose parameters fit the converted args.
                // Empty args select the parameterless one.
                instance_ = Activator.CreateInstance(type_, args);
            }
            catch (System.Exception e)
            {
                // The full .NET text is kept for GetExceptionMsg and is also appended to the
                // message thrown below, so the host sees it either way.
                setExceptionMsg(e);

                throw new System.Exception("Could not construct object: " + nameString + "\n\n.NET Exception:\n" + exceptionMsg_);
            }
        }
        // A window is made only when the host passes a parent and the type has a public Handle
        // property. A Form or any other Control qualifies, while a plain object stays windowless
        // even when a parent is given.
        if ((parent != null) && (type_.GetProperty("Handle") != null))
        {
            // Set before form_ is created, so everything below runs only for the windowed case.
            hasWindow_ = 1;
        }
        else
        {
            hasWindow_ = 0;
        }
        if (hasWindow_ != 0)
        {
            // The form is only a container. With TopLevel off it can become a child window, and
            // without a border the control can cover the host's whole rectangle.
            form_ = new Form();
            form_.TopLevel = false;
            form_.FormBorderStyle = FormBorderStyle.None;

            // Passing 1 as initial puts the control at (0,0) with the rectangle's full size and
            // then places the form. This runs before the control has been added to the form.
            SetCoordinates(windowRect, 1);
            form_.Visible = true;

            // Adding the control to the form's Controls makes the form its parent, so it moves,
            // shows and is destroyed along with the form.
            form_.Controls.Add((Control)instance_);
            // Reading Handle creates the form's native window if it does not exist yet, so
            // SetParent is given a real handle.
            IntPtr formHandle = form_.Handle;
            // Reparents the form into the host's window, so that from here on it is drawn inside
            // that window.
            Module1.SetParent((HWND__*)formHandle.ToInt64(), parent);
        }
        // Cleared to empty text rather than left null. Only a construction that succeeded reaches
        // this line.
        exceptionMsg_ = "";
        // The counter moves only after every step above has succeeded, so a failed construction
        // uses up no id.
        DotNetInfo.count_ += 1;
        id_ = count_;
    }
    /// <summary>
    /// Disposes the instance and its form only for windowed wrappers. A wrapper without a window
    /// leaves its instance undisposed, and a windowed instance that is not IDisposable skips
    /// straight to the form.
    /// </summary>
    private void finalExit()
    {
        if ((instance_ != null) && (hasWindow_ != 0))
        {
            IDisposable disposableInstance = instance_ as IDisposable;
            if (disposableInstance != null)
            {
                disposableInstance.Dispose();
            }
            if (form_ != null)
            {
                form_.Dispose();
            }
        }
        // GC.KeepAlive(this), used here and in many members below, keeps the wrapper reachable
        // until the end of the call.
        GC.KeepAlive(this);
    }
    public unsafe void GetAssemblyName(sbyte* buf, uint* buf_size)
    {
        // Gives the simple name only, without version, culture or key, for example
        // "System.Windows.Forms".
        outputObject(assembly_.GetName().Name, buf, buf_size);
        GC.KeepAlive(this);
    }
    /// <summary>
    /// BindingFlags.IgnoreCase has the value 1. The result is therefore 1 when names must match
    /// case exactly and 0 when case is ignored, the reverse of the flag's own sense.
    /// </summary>
    public int GetCaseSensitivity()
    {
        return (~(int)bindingAttr_ & (int)BindingFlags.IgnoreCase);
    }
    /// <summary>
    /// Writes the form's four edges into the host's rect and returns that same pointer. form_ is
    /// read without a null test, and only windowed wrappers have one.
    /// </summary>
    public unsafe tagRECT* GetCoordinates(tagRECT* rect)
    {
        (*rect).left = form_.Left;
        (*rect).top = form_.Top;
        (*rect).right = form_.Right;
        (*rect).bottom = form_.Bottom;
        GC.KeepAlive(this);
        return rect;
    }

    /// <summary>
    /// Lists the type's public events as names each followed by a comma, for example
    /// "Click,Resize,". A type without public events gives empty text, since the loop body never
    /// runs.
    /// </summary>
    public unsafe void GetEventNames(sbyte* buf, uint* buf_size)
    {
        int eventIndex;
        string eventList = "";
        EventInfo[] events = type_.GetEvents();
        eventIndex = 0;
        if (eventIndex < events.Length)
        {
            do
            {
                EventInfo eventInfo = events[eventIndex];
                // Every name keeps its trailing comma, including the last, so the host can split
                // on commas and ignore the final empty piece.
                eventList = eventList + eventInfo.Name + ",";
                eventIndex = eventIndex + 1;
            }
            while (eventIndex < events.Length);
        }
        // The list is built again on the writing call, because the sizing call keeps nothing.
        outputObject(eventList, buf, buf_size);
        GC.KeepAlive(this);
    }
    public unsafe void GetExceptionMsg(sbyte* buf, uint* buf_size)
    {
        // Empty text when no failure has been recorded, because outputObject writes null as "".
        outputObject(exceptionMsg_, buf, buf_size);
        GC.KeepAlive(this);
    }
    public unsafe void GetFormObj(sbyte* buf, uint* buf_size)
    {
        // form_ is not string-like, so it goes out as a wrapper id. Each call with a buffer
        // registers another wrapper for the same form in ObjList, while a windowless wrapper gives
        // empty text.
        outputObject(form_, buf, buf_size);
        GC.KeepAlive(this);
    }
    public object GetInstance()
    {
        return instance_;
    }
    /// <summary>
    /// Builds one comma-terminated list of public fields, then plain properties, then methods. A
    /// "$" after a name marks a string-like type from isStringType, and "()" marks a method. For
    /// example, a string field Name, an int property Count and a string-returning ToString give
    /// "Name$,Count,ToString$(),".
    /// </summary>
    public unsafe void GetMemberNames(sbyte* buf, uint* buf_size)
    {
        int fieldIndex;
        string memberList = "";
        FieldInfo[] fields = type_.GetFields();
        fieldIndex = 0;
        if (fieldIndex < fields.Length)
        {
            do
            {
                FieldInfo field = fields[fieldIndex];
                string fieldSuffix;
                // The suffix comes from the declared type, so an object-typed field holding a
                // string is listed without "$".
                if (isStringType(field.FieldType))
                {
                    fieldSuffix = "$";
                }
                else
                {
                    fieldSuffix = "";
                }
                // Fields are not checked for duplicates or special names. Each public field
                // appears exactly once, as reflection lists it.
                memberList = memberList + field.Name + fieldSuffix + ",";
                fieldIndex = fieldIndex + 1;
            }
            while (fieldIndex < fields.Length);
        }

        string propSuffix;
        PropertyInfo[] properties = type_.GetProperties();
        int propertyIndex = 0;
        while (propertyIndex < properties.Length)
        {
            PropertyInfo property = properties[propertyIndex];

            // Indexers such as Item[int] take parameters and are left out. GetProperty and
            // SetProperty reach only properties without parameters.
            ParameterInfo[] indexParams = property.GetIndexParameters();

            if (indexParams.Length <= 0)
            {
                if (isStringType(property.PropertyType))
                {
                    propSuffix = "$";
                }
                else
                {
                    propSuffix = "";
                }
                // Properties flagged with a special name are left out, the same ones
                // safeGetProperty's fallback scan skips.
                if (!property.IsSpecialName)
                {
                    // Properties are not deduplicated either. A name declared both in a base class
                    // and in a derived class with new can appear twice.
                    memberList = memberList + property.Name + propSuffix + ",";
                }
            }
            propertyIndex = propertyIndex + 1;
        }
        MethodInfo[] methods = type_.GetMethods();
        int methodIndex = 0;
        if (methodIndex < methods.Length)
        {
            MethodInfo methodInfo;
            do
            {
                methodInfo = methods[methodIndex];
                string methodSuffix, methodEntry;
                // The suffix follows the return type, so void methods and methods returning
                // objects or numbers get none.
                if (isStringType(methodInfo.ReturnType))
                {
                    methodSuffix = "$";
                }
                else
                {
                    methodSuffix = "";
                }
                // Entries carry no parameter list, so overloads with the same name and the same
                // string-ness collapse into one entry, for example several Append overloads into
                // "Append()," on a builder type.
                methodEntry = methodInfo.Name + methodSuffix + "(),";
                // Accessor methods such as get_X or add_X have special names and are skipped.
                // Overloads with the same name and string-ness appear once, because their entry
                // text is already in the list. The leading comma keeps Invoke() from matching the
                // end of BeginInvoke().
                if (!methodInfo.IsSpecialName && !("," + memberList).Contains("," + methodEntry))
                {
                    memberList += methodEntry;
                }
                methodIndex = methodIndex + 1;
            }
            while (methodIndex < methods.Length);
        }
        // The whole list is rebuilt on the writing call, just as on the sizing call.
        outputObject(memberList, buf, buf_size);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Fetches what InvokeMethod stored under resultId. It returns 0, leaving returnType and buf
    /// untouched, when GetResult gives null, and 1 otherwise. A call with a null buf reports the
    /// kind and the needed size and keeps the result. A call with a buffer writes the result and
    /// removes it, so asking again afterwards gives 0.
    /// </summary>
    public unsafe int GetMethodResult(
        uint resultId,
        tag_dotNetType* returnType,
        sbyte* buf,
        uint* buf_size)
    {
        object result;
        result = methodResults_.GetResult(resultId);
        if (result == null)
        {
            GC.KeepAlive(this);
            return 0;
        }
        // The kind follows the result's runtime type: a boxed int reports a number, a string
        // reports a string, and any other object reports an object id.
        if (returnType != null)
        {
            *(returnType) = typeToEnumType(result.GetType());
        }
        // For an object result, the sizing call only predicts the id's length. The writing call is
        // the one that registers the wrapper.
        outputObject(result, buf, buf_size);
        if (buf != null)
        {
            // Removal waits for a real buffer, so the sizing call can be followed by the writing
            // call for the same id.
            methodResults_.RemoveResult(resultId);
        }
        GC.KeepAlive(this);
        return 1;
    }
    public static ulong GetNextId()
    {
        // This is the id the next wrapper will receive. outputObject prints it during sizing so
        // that the later wrapper id has the same length. The prediction holds only while no other
        // wrapper is created between the two calls.
        return count_ + 1;
    }
    /// <summary>
    /// Reads a public field or plain property by name under the current case rule, after
    /// convertMemberName has stripped its marker. The value goes out through outputObject, and its
    /// kind goes into valueType when that pointer is given. A missing member or a throwing getter
    /// ends in an exception, with the getter's own exception text kept in exceptionMsg_.
    /// </summary>
    public unsafe void GetProperty(sbyte* propName, tag_dotNetType* valueType, sbyte* buf, uint* buf_size)
    {
        // For example, "NotPvx_Text" is looked up as "Text".
        string propNameString = convertMemberName(propName);
        object value;
        PropertyInfo property;
        FieldInfo field;
        value = null;
        // Fields are tried first. Only when no field of that name matches does the property lookup
        // run, under the same flags.
        field = type_.GetField(propNameString, bindingAttr_);
        if (field != null)
        {
            try
            {
                // instance_ may be null. A static field reads fine that way, while an instance
                // field throws and lands in the catch below.
                value = field.GetValue(instance_);
            }
            catch (System.Exception e)
            {
                setExceptionMsg(e);
                throw new System.Exception("Could not get field property value: " + propNameString);
            }
        }
        else
        {
            // safeGetProperty returns null for an unknown name and throws its own message for
            // other lookup failures. Only the null case reaches the test below.
            property = safeGetProperty(propNameString);
            if (property == null)
            {
                // exceptionMsg_ is left unchanged here, because no .NET exception was raised.
                throw new System.Exception("Could not find property: " + propNameString);
            }
            try
            {
                // Exceptions from a getter arrive wrapped in TargetInvocationException, whose
                // ToString also carries the inner exception, so exceptionMsg_ still names the
                // getter's own error.
                value = property.GetValue(instance_);
            }
            catch (System.Exception e2)
            {
                setExceptionMsg(e2);
                throw new System.Exception("Could not get property value: " + propNameString);
            }
        }
        // The kind comes from the value's runtime type, not the declared one. For example, an
        // object-typed property holding an int reports a number. A null value, which is handed on
        // as empty text, reports a string.
        if (valueType != null)
        {
            *valueType = typeToEnumType(value == null ? typeof(string) : value.GetType());
        }
        // The field or getter is read again on the writing call, since nothing is cached between
        // the two calls.
        outputObject(value, buf, buf_size);
        GC.KeepAlive(this);
    }
    public unsafe void GetObjName(sbyte* buf, uint* buf_size)
    {
        // FullName includes the namespace, for example "System.Windows.Forms.Button", the same
        // form the constructor's GetType lookup accepts.
        outputObject(type_.FullName, buf, buf_size);
        GC.KeepAlive(this);
    }
    /// <summary>
    /// Returns the form's native handle, or null when there is no form. Reading Handle creates that
    /// handle if it does not exist yet. The host is given the form's window, not the control's.
    /// </summary>
    public unsafe HWND__* GetWindow()
    {
        HWND__* windowHandle = null;
        Form form = form_;
        if (form != null)
        {
            IntPtr formHandle = form.Handle;
            windowHandle = (HWND__*)formHandle.ToInt64();
        }
        GC.KeepAlive(this);
        return windowHandle;
    }
    public int HasWindow()
    {
        return hasWindow_;
    }
    public ulong Id()
    {
        return id_;
    }
    /// <summary>
    /// Calls a public method by name under the current case rule and returns an id for its result,
    /// which GetMethodResult reads later. The overload used is the first one convertArgs finds
    /// whose parameters accept every host value. GetMethod is then asked for exactly those
    /// parameter types, so it returns that same overload.
    /// </summary>
    public unsafe uint InvokeMethod(
        sbyte* methName,
        tag_dotNetArgs* arguments)
    {
        string methodName;
        MethodInfo method;
        object result = null;
        Type[] paramTypes = null;
        object[] paramValues = null;

        methodName = convertMemberName(methName);
        // paramTypes come from the chosen candidate, not from the values. For example, the number
        // 3 sent to Foo(long) and Foo(string) resolves to Foo(long) with 3L, because a number is
        // refused for a string parameter.
        convertArgs(methodName, arguments, ref paramTypes, ref paramValues);
        // With no arguments paramTypes is empty, which selects the parameterless overload.
        method = type_.GetMethod(methodName, bindingAttr_, null, paramTypes, null);
        if (method == null)
        {
            // Reached only when convertArgs found a candidate but GetMethod with the same flags
            // and types did not. A method that has no candidate at all has already thrown inside
            // convertArgs.
            throw new System.Exception("Could not find method: " + methodName);
        }
        try
        {
            // A null instance_ with an instance method also fails here, and is caught and recorded
            // the same way as an exception thrown by the method itself.
            result = method.Invoke(instance_, paramValues);
        }
        catch (System.Exception e)
        {
            setExceptionMsg(e);
            throw new System.Exception("Could not invoke method: " + methodName);
        }
        // Invoke gives null for a void method, and that null is what goes to AddResult. An id is
        // returned either way.
        UInt32 resultId = methodResults_.AddResult(result);
        GC.KeepAlive(this);
        return resultId;
    }
    /// <summary>
    /// A nonzero value makes name lookups match case exactly by clearing IgnoreCase, and zero sets
    /// the flag again. convertArgs and safeGetProperty read the same bit, so the rule covers member
    /// lookup, the overload search and the property fallback alike. Event lookups do not use it.
    /// </summary>
    public void SetCaseSensitivity(int caseSensitivity)
    {
        if (caseSensitivity != 0)
        {
            bindingAttr_ = ~BindingFlags.IgnoreCase & bindingAttr_;
        }
        else
        {
            bindingAttr_ |= BindingFlags.IgnoreCase;
        }
    }
    /// <summary>
    /// Places the hosting form at the rectangle. With initial nonzero the control takes the form's
    /// whole area from its top left, and otherwise it keeps its offsets from the form's edges.
    /// Without a window nothing happens.
    /// </summary>
    public void SetCoordinates(tagRECT windowRect, int initial)
    {
        Form form = form_;
        if (form == null)
        {
            return;
        }
        // The control is always instance_. form_ exists only when the constructor set hasWindow_
        // to 1, which is also when instance_ was added to it as a control.
        Control control = (Control)instance_;
        // Width and height come from the edges. For example, left 10 and right 310 give a width of
        // 300.
        int width = windowRect.right - windowRect.left;
        int height = windowRect.bottom - windowRect.top;
        // A worked case for the branch below: a form of 200x100 with the control at (10,10) sized
        // 180x80, moved to a rect of 300x150, leaves the control at 280x130, still 10 from the
        // right and bottom edges.
        if (initial != 0)
        {
            // The initial layout ignores any position the control had and fills the whole
            // rectangle.
            control.SetBounds(0, 0, width, height);
        }
        else
        {
            // The form's old size is still in place here, so the right and bottom offsets are kept
            // by growing the control as much as the form grows.
            control.SetBounds(control.Left, control.Top, control.Width + width - form.Width, control.Height + height - form.Height);
        }
        // If the form were resized first, the differences computed above would come out as zero
        // and the control would keep its old size.
        form.SetBounds(windowRect.left, windowRect.top, width, height);
        GC.KeepAlive(this);
    }
    /// <summary>
    /// Writes a host value into a public field or plain property, found the same way as in
    /// GetProperty. The value is converted by convertInput to the member's declared type. A
    /// conversion failure or a throwing setter ends in the same "Could not set property" message,
    /// with the detail in exceptionMsg_.
    /// </summary>
    public unsafe void SetProperty(sbyte* propName, tag_dotNetType valueType, sbyte* value, UInt32 valueSize)
    {
        string propNameString = convertMemberName(propName);
        PropertyInfo property;
        // As in GetProperty, a field of that name is preferred over a property.
        FieldInfo field = type_.GetField(propNameString, bindingAttr_);
        if (field != null)
        {
            try
            {
                // Conversion runs inside the try, so a value that does not fit, such as 2.5 for an
                // int field, is reported like a failed set.
                field.SetValue(instance_, convertInput(field.FieldType, valueType, value, valueSize));
            }
            catch (System.Exception ex)
            {
                setExceptionMsg(ex);
                throw new System.Exception("Could not set property: " + propNameString);
            }
        }
        else
        {
            // Unknown names give null from safeGetProperty and the plain "Could not find property"
            // message below.
            property = safeGetProperty(propNameString);
            if (property == null)
            {
                throw new System.Exception("Could not find property: " + propNameString);
            }
            try
            {
                // A property without a setter fails here, and so does a setter that throws; both
                // are caught and recorded the same way.
                property.SetValue(instance_, convertInput(property.PropertyType, valueType, value, valueSize));
            }
            catch (System.Exception e2)
            {
                setExceptionMsg(e2);
                throw new System.Exception("Could not set property: " + propNameString);
            }
        }
        GC.KeepAlive(this);
    }
    /// <summary>
    /// The counterpart of UnsubscribeFromEvent: the same lookup and message, then the first free
    /// slot gets the event's name as reflection reports it and EventHandler of that slot is added.
    /// </summary>
    public unsafe void SubscribeToEvent(sbyte* eventName)
    {
        // slot is kept after the loop, so it names the first free slot, or 500 when none is free.
        int slot = 0;
        string eventNameString = new string(eventName);
        // Type.GetEvent(string) matches case exactly and does not use bindingAttr_, so
        // SetCaseSensitivity does not affect event names.
        EventInfo eventInfo = this.type_.GetEvent(eventNameString);
        if (eventInfo == null)
        {
            throw new System.Exception("Could not find event: " + eventNameString);
        }

        // Scans for the lowest free slot. Subscribing the same event twice takes two slots, and
        // the host then receives one callback per slot each time the event is raised.
        for (; slot < this.SubscribedEventNames.Length; ++slot)
        {
            if (this.SubscribedEventNames[slot] == null)
            {
                break;
            }
        }

        // With all 500 slots taken, "EventHandler500" does not exist and CreateDelegate throws.
        MethodInfo method = this.GetType().GetMethod("EventHandler" + slot.ToString());
        // The static handler takes (object, EventArgs). An event whose arguments type derives from
        // EventArgs still accepts it, because a delegate may bind a method whose parameters are
        // base types of its own.
        Delegate handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, method);
        // An event raised with a sender other than instance_ still reaches internalEventHandler,
        // but no wrapper is found there and the host is not called.
        eventInfo.AddEventHandler(this.instance_, handler);
        // Taken only once the handler is in place, so a failed subscription keeps the slot free.
        this.SubscribedEventNames[slot] = eventInfo.Name;
        GC.KeepAlive(this);
    }
    /// <summary>
    /// Detaches the lowest slot that holds this event's name. An event that is not subscribed
    /// returns quietly, while an unknown event name still throws.
    /// </summary>
    public unsafe void UnsubscribeFromEvent(sbyte* eventName)
    {
        int slot = 0;
        string eventNameString = new string(eventName);
        // Looked up the same way as in SubscribeToEvent, so the name must match case exactly.
        EventInfo eventInfo = this.type_.GetEvent(eventNameString);
        if (eventInfo == null)
        {
            throw new System.Exception("Could not find event: " + eventNameString);
        }

        for (; slot < this.SubscribedEventNames.Length; ++slot)
        {
            // Names compare as exact text in the form SubscribeToEvent stored. A doubled
            // subscription keeps its second slot until a second call.
            if (this.SubscribedEventNames[slot] == eventInfo.Name)
            {
                break;
            }
        }
        if (slot < this.SubscribedEventNames.Length)
        {
            // The slot is freed before the handler is removed. If the removal throws, the slot
            // already counts as free.
            this.SubscribedEventNames[slot] = null;
        }
        else
        {
            return;
        }

        // A new delegate over the same static method equals the one added earlier, which is what
        // RemoveEventHandler needs in order to find it.
        MethodInfo method = this.GetType().GetMethod("EventHandler" + slot.ToString());
        Delegate handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, method);
        eventInfo.RemoveEventHandler(this.instance_, handler);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The 500 handlers differ only in the slot number they pass on. Slot i's handler is found by
    /// the name "EventHandler" + i, so renaming or removing any of them breaks subscriptions that
    /// land in that slot.
    /// </summary>
    public static void EventHandler0(object sender, EventArgs e)
    {
        internalEventHandler(0, sender, e);
    }

    public static void EventHandler1(object sender, EventArgs e)
    {
        internalEventHandler(1, sender, e);
    }

    public static void EventHandler2(object sender, EventArgs e)
    {
        internalEventHandler(2, sender, e);
    }

    public static void EventHandler3(object sender, EventArgs e)
    {
        internalEventHandler(3, sender, e);
    }

    public static void EventHandler4(object sender, EventArgs e)
    {
        internalEventHandler(4, sender, e);
    }

    public static void EventHandler5(object sender, EventArgs e)
    {
        internalEventHandler(5, sender, e);
    }

    public static void EventHandler6(object sender, EventArgs e)
    {
        internalEventHandler(6, sender, e);
    }

    public static void EventHandler7(object sender, EventArgs e)
    {
        internalEventHandler(7, sender, e);
    }

    public static void EventHandler8(object sender, EventArgs e)
    {
        internalEventHandler(8, sender, e);
    }

    public static void EventHandler9(object sender, EventArgs e)
    {
        internalEventHandler(9, sender, e);
    }

    public static void EventHandler10(object sender, EventArgs e)
    {
        internalEventHandler(10, sender, e);
    }

    public static void EventHandler11(object sender, EventArgs e)
    {
        internalEventHandler(11, sender, e);
    }

    public static void EventHandler12(object sender, EventArgs e)
    {
        internalEventHandler(12, sender, e);
    }

    public static void EventHandler13(object sender, EventArgs e)
    {
        internalEventHandler(13, sender, e);
    }

    public static void EventHandler14(object sender, EventArgs e)
    {
        internalEventHandler(14, sender, e);
    }

    public static void EventHandler15(object sender, EventArgs e)
    {
        internalEventHandler(15, sender, e);
    }

    public static void EventHandler16(object sender, EventArgs e)
    {
        internalEventHandler(16, sender, e);
    }

    public static void EventHandler17(object sender, EventArgs e)
    {
        internalEventHandler(17, sender, e);
    }

    public static void EventHandler18(object sender, EventArgs e)
    {
        internalEventHandler(18, sender, e);
    }

    public static void EventHandler19(object sender, EventArgs e)
    {
        internalEventHandler(19, sender, e);
    }

    public static void EventHandler20(object sender, EventArgs e)
    {
        internalEventHandler(20, sender, e);
    }

    public static void EventHandler21(object sender, EventArgs e)
    {
        internalEventHandler(21, sender, e);
    }

    public static void EventHandler22(object sender, EventArgs e)
    {
        internalEventHandler(22, sender, e);
    }

    public static void EventHandler23(object sender, EventArgs e)
    {
        internalEventHandler(23, sender, e);
    }

    public static void EventHandler24(object sender, EventArgs e)
    {
        internalEventHandler(24, sender, e);
    }

    public static void EventHandler25(object sender, EventArgs e)
    {
        internalEventHandler(25, sender, e);
    }

    public static void EventHandler26(object sender, EventArgs e)
    {
        internalEventHandler(26, sender, e);
    }

    public static void EventHandler27(object sender, EventArgs e)
    {
        internalEventHandler(27, sender, e);
    }

    public static void EventHandler28(object sender, EventArgs e)
    {
        internalEventHandler(28, sender, e);
    }

    public static void EventHandler29(object sender, EventArgs e)
    {
        internalEventHandler(29, sender, e);
    }

    public static void EventHandler30(object sender, EventArgs e)
    {
        internalEventHandler(30, sender, e);
    }

    public static void EventHandler31(object sender, EventArgs e)
    {
        internalEventHandler(31, sender, e);
    }

    public static void EventHandler32(object sender, EventArgs e)
    {
        internalEventHandler(32, sender, e);
    }

    public static void EventHandler33(object sender, EventArgs e)
    {
        internalEventHandler(33, sender, e);
    }

    public static void EventHandler34(object sender, EventArgs e)
    {
        internalEventHandler(34, sender, e);
    }

    public static void EventHandler35(object sender, EventArgs e)
    {
        internalEventHandler(35, sender, e);
    }

    public static void EventHandler36(object sender, EventArgs e)
    {
        internalEventHandler(36, sender, e);
    }

    public static void EventHandler37(object sender, EventArgs e)
    {
        internalEventHandler(37, sender, e);
    }

    public static void EventHandler38(object sender, EventArgs e)
    {
        internalEventHandler(38, sender, e);
    }

    public static void EventHandler39(object sender, EventArgs e)
    {
        internalEventHandler(39, sender, e);
    }

    public static void EventHandler40(object sender, EventArgs e)
    {
        internalEventHandler(40, sender, e);
    }

    public static void EventHandler41(object sender, EventArgs e)
    {
        internalEventHandler(41, sender, e);
    }

    public static void EventHandler42(object sender, EventArgs e)
    {
        internalEventHandler(42, sender, e);
    }

    public static void EventHandler43(object sender, EventArgs e)
    {
        internalEventHandler(43, sender, e);
    }

    public static void EventHandler44(object sender, EventArgs e)
    {
        internalEventHandler(44, sender, e);
    }

    public static void EventHandler45(object sender, EventArgs e)
    {
        internalEventHandler(45, sender, e);
    }

    public static void EventHandler46(object sender, EventArgs e)
    {
        internalEventHandler(46, sender, e);
    }

    public static void EventHandler47(object sender, EventArgs e)
    {
        internalEventHandler(47, sender, e);
    }

    public static void EventHandler48(object sender, EventArgs e)
    {
        internalEventHandler(48, sender, e);
    }

    public static void EventHandler49(object sender, EventArgs e)
    {
        internalEventHandler(49, sender, e);
    }

    public static void EventHandler50(object sender, EventArgs e)
    {
        internalEventHandler(50, sender, e);
    }

    public static void EventHandler51(object sender, EventArgs e)
    {
        internalEventHandler(51, sender, e);
    }

    public static void EventHandler52(object sender, EventArgs e)
    {
        internalEventHandler(52, sender, e);
    }

    public static void EventHandler53(object sender, EventArgs e)
    {
        internalEventHandler(53, sender, e);
    }

    public static void EventHandler54(object sender, EventArgs e)
    {
        internalEventHandler(54, sender, e);
    }

    public static void EventHandler55(object sender, EventArgs e)
    {
        internalEventHandler(55, sender, e);
    }

    public static void EventHandler56(object sender, EventArgs e)
    {
        internalEventHandler(56, sender, e);
    }

    public static void EventHandler57(object sender, EventArgs e)
    {
        internalEventHandler(57, sender, e);
    }

    public static void EventHandler58(object sender, EventArgs e)
    {
        internalEventHandler(58, sender, e);
    }

    public static void EventHandler59(object sender, EventArgs e)
    {
        internalEventHandler(59, sender, e);
    }

    public static void EventHandler60(object sender, EventArgs e)
    {
        internalEventHandler(60, sender, e);
    }

    public static void EventHandler61(object sender, EventArgs e)
    {
        internalEventHandler(61, sender, e);
    }

    public static void EventHandler62(object sender, EventArgs e)
    {
        internalEventHandler(62, sender, e);
    }

    public static void EventHandler63(object sender, EventArgs e)
    {
        internalEventHandler(63, sender, e);
    }

    public static void EventHandler64(object sender, EventArgs e)
    {
        internalEventHandler(64, sender, e);
    }

    public static void EventHandler65(object sender, EventArgs e)
    {
        internalEventHandler(65, sender, e);
    }

    public static void EventHandler66(object sender, EventArgs e)
    {
        internalEventHandler(66, sender, e);
    }

    public static void EventHandler67(object sender, EventArgs e)
    {
        internalEventHandler(67, sender, e);
    }

    public static void EventHandler68(object sender, EventArgs e)
    {
        internalEventHandler(68, sender, e);
    }

    public static void EventHandler69(object sender, EventArgs e)
    {
        internalEventHandler(69, sender, e);
    }

    public static void EventHandler70(object sender, EventArgs e)
    {
        internalEventHandler(70, sender, e);
    }

    public static void EventHandler71(object sender, EventArgs e)
    {
        internalEventHandler(71, sender, e);
    }

    public static void EventHandler72(object sender, EventArgs e)
    {
        internalEventHandler(72, sender, e);
    }

    public static void EventHandler73(object sender, EventArgs e)
    {
        internalEventHandler(73, sender, e);
    }

    public static void EventHandler74(object sender, EventArgs e)
    {
        internalEventHandler(74, sender, e);
    }

    public static void EventHandler75(object sender, EventArgs e)
    {
        internalEventHandler(75, sender, e);
    }

    public static void EventHandler76(object sender, EventArgs e)
    {
        internalEventHandler(76, sender, e);
    }

    public static void EventHandler77(object sender, EventArgs e)
    {
        internalEventHandler(77, sender, e);
    }

    public static void EventHandler78(object sender, EventArgs e)
    {
        internalEventHandler(78, sender, e);
    }

    public static void EventHandler79(object sender, EventArgs e)
    {
        internalEventHandler(79, sender, e);
    }

    public static void EventHandler80(object sender, EventArgs e)
    {
        internalEventHandler(80, sender, e);
    }

    public static void EventHandler81(object sender, EventArgs e)
    {
        internalEventHandler(81, sender, e);
    }

    public static void EventHandler82(object sender, EventArgs e)
    {
        internalEventHandler(82, sender, e);
    }

    public static void EventHandler83(object sender, EventArgs e)
    {
        internalEventHandler(83, sender, e);
    }

    public static void EventHandler84(object sender, EventArgs e)
    {
        internalEventHandler(84, sender, e);
    }

    public static void EventHandler85(object sender, EventArgs e)
    {
        internalEventHandler(85, sender, e);
    }

    public static void EventHandler86(object sender, EventArgs e)
    {
        internalEventHandler(86, sender, e);
    }

    public static void EventHandler87(object sender, EventArgs e)
    {
        internalEventHandler(87, sender, e);
    }

    public static void EventHandler88(object sender, EventArgs e)
    {
        internalEventHandler(88, sender, e);
    }

    public static void EventHandler89(object sender, EventArgs e)
    {
        internalEventHandler(89, sender, e);
    }

    public static void EventHandler90(object sender, EventArgs e)
    {
        internalEventHandler(90, sender, e);
    }

    public static void EventHandler91(object sender, EventArgs e)
    {
        internalEventHandler(91, sender, e);
    }

    public static void EventHandler92(object sender, EventArgs e)
    {
        internalEventHandler(92, sender, e);
    }

    public static void EventHandler93(object sender, EventArgs e)
    {
        internalEventHandler(93, sender, e);
    }

    public static void EventHandler94(object sender, EventArgs e)
    {
        internalEventHandler(94, sender, e);
    }

    public static void EventHandler95(object sender, EventArgs e)
    {
        internalEventHandler(95, sender, e);
    }

    public static void EventHandler96(object sender, EventArgs e)
    {
        internalEventHandler(96, sender, e);
    }

    public static void EventHandler97(object sender, EventArgs e)
    {
        internalEventHandler(97, sender, e);
    }

    public static void EventHandler98(object sender, EventArgs e)
    {
        internalEventHandler(98, sender, e);
    }

    public static void EventHandler99(object sender, EventArgs e)
    {
        internalEventHandler(99, sender, e);
    }

    public static void EventHandler100(object sender, EventArgs e)
    {
        internalEventHandler(100, sender, e);
    }

    public static void EventHandler101(object sender, EventArgs e)
    {
        internalEventHandler(101, sender, e);
    }

    public static void EventHandler102(object sender, EventArgs e)
    {
        internalEventHandler(102, sender, e);
    }

    public static void EventHandler103(object sender, EventArgs e)
    {
        internalEventHandler(103, sender, e);
    }

    public static void EventHandler104(object sender, EventArgs e)
    {
        internalEventHandler(104, sender, e);
    }

    public static void EventHandler105(object sender, EventArgs e)
    {
        internalEventHandler(105, sender, e);
    }

    public static void EventHandler106(object sender, EventArgs e)
    {
        internalEventHandler(106, sender, e);
    }

    public static void EventHandler107(object sender, EventArgs e)
    {
        internalEventHandler(107, sender, e);
    }

    public static void EventHandler108(object sender, EventArgs e)
    {
        internalEventHandler(108, sender, e);
    }

    public static void EventHandler109(object sender, EventArgs e)
    {
        internalEventHandler(109, sender, e);
    }

    public static void EventHandler110(object sender, EventArgs e)
    {
        internalEventHandler(110, sender, e);
    }

    public static void EventHandler111(object sender, EventArgs e)
    {
        internalEventHandler(111, sender, e);
    }

    public static void EventHandler112(object sender, EventArgs e)
    {
        internalEventHandler(112, sender, e);
    }

    public static void EventHandler113(object sender, EventArgs e)
    {
        internalEventHandler(113, sender, e);
    }

    public static void EventHandler114(object sender, EventArgs e)
    {
        internalEventHandler(114, sender, e);
    }

    public static void EventHandler115(object sender, EventArgs e)
    {
        internalEventHandler(115, sender, e);
    }

    public static void EventHandler116(object sender, EventArgs e)
    {
        internalEventHandler(116, sender, e);
    }

    public static void EventHandler117(object sender, EventArgs e)
    {
        internalEventHandler(117, sender, e);
    }

    public static void EventHandler118(object sender, EventArgs e)
    {
        internalEventHandler(118, sender, e);
    }

    public static void EventHandler119(object sender, EventArgs e)
    {
        internalEventHandler(119, sender, e);
    }

    public static void EventHandler120(object sender, EventArgs e)
    {
        internalEventHandler(120, sender, e);
    }

    public static void EventHandler121(object sender, EventArgs e)
    {
        internalEventHandler(121, sender, e);
    }

    public static void EventHandler122(object sender, EventArgs e)
    {
        internalEventHandler(122, sender, e);
    }

    public static void EventHandler123(object sender, EventArgs e)
    {
        internalEventHandler(123, sender, e);
    }

    public static void EventHandler124(object sender, EventArgs e)
    {
        internalEventHandler(124, sender, e);
    }

    public static void EventHandler125(object sender, EventArgs e)
    {
        internalEventHandler(125, sender, e);
    }

    public static void EventHandler126(object sender, EventArgs e)
    {
        internalEventHandler(126, sender, e);
    }

    public static void EventHandler127(object sender, EventArgs e)
    {
        internalEventHandler(127, sender, e);
    }

    public static void EventHandler128(object sender, EventArgs e)
    {
        internalEventHandler(128, sender, e);
    }

    public static void EventHandler129(object sender, EventArgs e)
    {
        internalEventHandler(129, sender, e);
    }

    public static void EventHandler130(object sender, EventArgs e)
    {
        internalEventHandler(130, sender, e);
    }

    public static void EventHandler131(object sender, EventArgs e)
    {
        internalEventHandler(131, sender, e);
    }

    public static void EventHandler132(object sender, EventArgs e)
    {
        internalEventHandler(132, sender, e);
    }

    public static void EventHandler133(object sender, EventArgs e)
    {
        internalEventHandler(133, sender, e);
    }

    public static void EventHandler134(object sender, EventArgs e)
    {
        internalEventHandler(134, sender, e);
    }

    public static void EventHandler135(object sender, EventArgs e)
    {
        internalEventHandler(135, sender, e);
    }

    public static void EventHandler136(object sender, EventArgs e)
    {
        internalEventHandler(136, sender, e);
    }

    public static void EventHandler137(object sender, EventArgs e)
    {
        internalEventHandler(137, sender, e);
    }

    public static void EventHandler138(object sender, EventArgs e)
    {
        internalEventHandler(138, sender, e);
    }

    public static void EventHandler139(object sender, EventArgs e)
    {
        internalEventHandler(139, sender, e);
    }

    public static void EventHandler140(object sender, EventArgs e)
    {
        internalEventHandler(140, sender, e);
    }

    public static void EventHandler141(object sender, EventArgs e)
    {
        internalEventHandler(141, sender, e);
    }

    public static void EventHandler142(object sender, EventArgs e)
    {
        internalEventHandler(142, sender, e);
    }

    public static void EventHandler143(object sender, EventArgs e)
    {
        internalEventHandler(143, sender, e);
    }

    public static void EventHandler144(object sender, EventArgs e)
    {
        internalEventHandler(144, sender, e);
    }

    public static void EventHandler145(object sender, EventArgs e)
    {
        internalEventHandler(145, sender, e);
    }

    public static void EventHandler146(object sender, EventArgs e)
    {
        internalEventHandler(146, sender, e);
    }

    public static void EventHandler147(object sender, EventArgs e)
    {
        internalEventHandler(147, sender, e);
    }

    public static void EventHandler148(object sender, EventArgs e)
    {
        internalEventHandler(148, sender, e);
    }

    public static void EventHandler149(object sender, EventArgs e)
    {
        internalEventHandler(149, sender, e);
    }

    public static void EventHandler150(object sender, EventArgs e)
    {
        internalEventHandler(150, sender, e);
    }

    public static void EventHandler151(object sender, EventArgs e)
    {
        internalEventHandler(151, sender, e);
    }

    public static void EventHandler152(object sender, EventArgs e)
    {
        internalEventHandler(152, sender, e);
    }

    public static void EventHandler153(object sender, EventArgs e)
    {
        internalEventHandler(153, sender, e);
    }

    public static void EventHandler154(object sender, EventArgs e)
    {
        internalEventHandler(154, sender, e);
    }

    public static void EventHandler155(object sender, EventArgs e)
    {
        internalEventHandler(155, sender, e);
    }

    public static void EventHandler156(object sender, EventArgs e)
    {
        internalEventHandler(156, sender, e);
    }

    public static void EventHandler157(object sender, EventArgs e)
    {
        internalEventHandler(157, sender, e);
    }

    public static void EventHandler158(object sender, EventArgs e)
    {
        internalEventHandler(158, sender, e);
    }

    public static void EventHandler159(object sender, EventArgs e)
    {
        internalEventHandler(159, sender, e);
    }

    public static void EventHandler160(object sender, EventArgs e)
    {
        internalEventHandler(160, sender, e);
    }

    public static void EventHandler161(object sender, EventArgs e)
    {
        internalEventHandler(161, sender, e);
    }

    public static void EventHandler162(object sender, EventArgs e)
    {
        internalEventHandler(162, sender, e);
    }

    public static void EventHandler163(object sender, EventArgs e)
    {
        internalEventHandler(163, sender, e);
    }

    public static void EventHandler164(object sender, EventArgs e)
    {
        internalEventHandler(164, sender, e);
    }

    public static void EventHandler165(object sender, EventArgs e)
    {
        internalEventHandler(165, sender, e);
    }

    public static void EventHandler166(object sender, EventArgs e)
    {
        internalEventHandler(166, sender, e);
    }

    public static void EventHandler167(object sender, EventArgs e)
    {
        internalEventHandler(167, sender, e);
    }

    public static void EventHandler168(object sender, EventArgs e)
    {
        internalEventHandler(168, sender, e);
    }

    public static void EventHandler169(object sender, EventArgs e)
    {
        internalEventHandler(169, sender, e);
    }

    public static void EventHandler170(object sender, EventArgs e)
    {
        internalEventHandler(170, sender, e);
    }

    public static void EventHandler171(object sender, EventArgs e)
    {
        internalEventHandler(171, sender, e);
    }

    public static void EventHandler172(object sender, EventArgs e)
    {
        internalEventHandler(172, sender, e);
    }

    public static void EventHandler173(object sender, EventArgs e)
    {
        internalEventHandler(173, sender, e);
    }

    public static void EventHandler174(object sender, EventArgs e)
    {
        internalEventHandler(174, sender, e);
    }

    public static void EventHandler175(object sender, EventArgs e)
    {
        internalEventHandler(175, sender, e);
    }

    public static void EventHandler176(object sender, EventArgs e)
    {
        internalEventHandler(176, sender, e);
    }

    public static void EventHandler177(object sender, EventArgs e)
    {
        internalEventHandler(177, sender, e);
    }

    public static void EventHandler178(object sender, EventArgs e)
    {
        internalEventHandler(178, sender, e);
    }

    public static void EventHandler179(object sender, EventArgs e)
    {
        internalEventHandler(179, sender, e);
    }

    public static void EventHandler180(object sender, EventArgs e)
    {
        internalEventHandler(180, sender, e);
    }

    public static void EventHandler181(object sender, EventArgs e)
    {
        internalEventHandler(181, sender, e);
    }

    public static void EventHandler182(object sender, EventArgs e)
    {
        internalEventHandler(182, sender, e);
    }

    public static void EventHandler183(object sender, EventArgs e)
    {
        internalEventHandler(183, sender, e);
    }

    public static void EventHandler184(object sender, EventArgs e)
    {
        internalEventHandler(184, sender, e);
    }

    public static void EventHandler185(object sender, EventArgs e)
    {
        internalEventHandler(185, sender, e);
    }

    public static void EventHandler186(object sender, EventArgs e)
    {
        internalEventHandler(186, sender, e);
    }

    public static void EventHandler187(object sender, EventArgs e)
    {
        internalEventHandler(187, sender, e);
    }

    public static void EventHandler188(object sender, EventArgs e)
    {
        internalEventHandler(188, sender, e);
    }

    public static void EventHandler189(object sender, EventArgs e)
    {
        internalEventHandler(189, sender, e);
    }

    public static void EventHandler190(object sender, EventArgs e)
    {
        internalEventHandler(190, sender, e);
    }

    public static void EventHandler191(object sender, EventArgs e)
    {
        internalEventHandler(191, sender, e);
    }

    public static void EventHandler192(object sender, EventArgs e)
    {
        internalEventHandler(192, sender, e);
    }

    public static void EventHandler193(object sender, EventArgs e)
    {
        internalEventHandler(193, sender, e);
    }

    public static void EventHandler194(object sender, EventArgs e)
    {
        internalEventHandler(194, sender, e);
    }

    public static void EventHandler195(object sender, EventArgs e)
    {
        internalEventHandler(195, sender, e);
    }

    public static void EventHandler196(object sender, EventArgs e)
    {
        internalEventHandler(196, sender, e);
    }

    public static void EventHandler197(object sender, EventArgs e)
    {
        internalEventHandler(197, sender, e);
    }

    public static void EventHandler198(object sender, EventArgs e)
    {
        internalEventHandler(198, sender, e);
    }

    public static void EventHandler199(object sender, EventArgs e)
    {
        internalEventHandler(199, sender, e);
    }

    /// <summary>
    /// Because the handlers are static, slot 200's handler serves slot 200 of every wrapper at
    /// once. internalEventHandler tells the wrappers apart by sender.
    /// </summary>
    public static void EventHandler200(object sender, EventArgs e)
    {
        internalEventHandler(200, sender, e);
    }

    public static void EventHandler201(object sender, EventArgs e)
    {
        internalEventHandler(201, sender, e);
    }

    public static void EventHandler202(object sender, EventArgs e)
    {
        internalEventHandler(202, sender, e);
    }

    public static void EventHandler203(object sender, EventArgs e)
    {
        internalEventHandler(203, sender, e);
    }

    public static void EventHandler204(object sender, EventArgs e)
    {
        internalEventHandler(204, sender, e);
    }

    public static void EventHandler205(object sender, EventArgs e)
    {
        internalEventHandler(205, sender, e);
    }

    public static void EventHandler206(object sender, EventArgs e)
    {
        internalEventHandler(206, sender, e);
    }

    public static void EventHandler207(object sender, EventArgs e)
    {
        internalEventHandler(207, sender, e);
    }

    public static void EventHandler208(object sender, EventArgs e)
    {
        internalEventHandler(208, sender, e);
    }

    public static void EventHandler209(object sender, EventArgs e)
    {
        internalEventHandler(209, sender, e);
    }

    public static void EventHandler210(object sender, EventArgs e)
    {
        internalEventHandler(210, sender, e);
    }

    public static void EventHandler211(object sender, EventArgs e)
    {
        internalEventHandler(211, sender, e);
    }

    public static void EventHandler212(object sender, EventArgs e)
    {
        internalEventHandler(212, sender, e);
    }

    public static void EventHandler213(object sender, EventArgs e)
    {
        internalEventHandler(213, sender, e);
    }

    public static void EventHandler214(object sender, EventArgs e)
    {
        internalEventHandler(214, sender, e);
    }

    public static void EventHandler215(object sender, EventArgs e)
    {
        internalEventHandler(215, sender, e);
    }

    public static void EventHandler216(object sender, EventArgs e)
    {
        internalEventHandler(216, sender, e);
    }

    public static void EventHandler217(object sender, EventArgs e)
    {
        internalEventHandler(217, sender, e);
    }

    public static void EventHandler218(object sender, EventArgs e)
    {
        internalEventHandler(218, sender, e);
    }

    public static void EventHandler219(object sender, EventArgs e)
    {
        internalEventHandler(219, sender, e);
    }

    public static void EventHandler220(object sender, EventArgs e)
    {
        internalEventHandler(220, sender, e);
    }

    public static void EventHandler221(object sender, EventArgs e)
    {
        internalEventHandler(221, sender, e);
    }

    public static void EventHandler222(object sender, EventArgs e)
    {
        internalEventHandler(222, sender, e);
    }

    public static void EventHandler223(object sender, EventArgs e)
    {
        internalEventHandler(223, sender, e);
    }

    public static void EventHandler224(object sender, EventArgs e)
    {
        internalEventHandler(224, sender, e);
    }

    public static void EventHandler225(object sender, EventArgs e)
    {
        internalEventHandler(225, sender, e);
    }

    public static void EventHandler226(object sender, EventArgs e)
    {
        internalEventHandler(226, sender, e);
    }

    public static void EventHandler227(object sender, EventArgs e)
    {
        internalEventHandler(227, sender, e);
    }

    public static void EventHandler228(object sender, EventArgs e)
    {
        internalEventHandler(228, sender, e);
    }

    public static void EventHandler229(object sender, EventArgs e)
    {
        internalEventHandler(229, sender, e);
    }

    public static void EventHandler230(object sender, EventArgs e)
    {
        internalEventHandler(230, sender, e);
    }

    public static void EventHandler231(object sender, EventArgs e)
    {
        internalEventHandler(231, sender, e);
    }

    public static void EventHandler232(object sender, EventArgs e)
    {
        internalEventHandler(232, sender, e);
    }

    public static void EventHandler233(object sender, EventArgs e)
    {
        internalEventHandler(233, sender, e);
    }

    public static void EventHandler234(object sender, EventArgs e)
    {
        internalEventHandler(234, sender, e);
    }

    public static void EventHandler235(object sender, EventArgs e)
    {
        internalEventHandler(235, sender, e);
    }

    public static void EventHandler236(object sender, EventArgs e)
    {
        internalEventHandler(236, sender, e);
    }

    public static void EventHandler237(object sender, EventArgs e)
    {
        internalEventHandler(237, sender, e);
    }

    public static void EventHandler238(object sender, EventArgs e)
    {
        internalEventHandler(238, sender, e);
    }

    public static void EventHandler239(object sender, EventArgs e)
    {
        internalEventHandler(239, sender, e);
    }

    public static void EventHandler240(object sender, EventArgs e)
    {
        internalEventHandler(240, sender, e);
    }

    public static void EventHandler241(object sender, EventArgs e)
    {
        internalEventHandler(241, sender, e);
    }

    public static void EventHandler242(object sender, EventArgs e)
    {
        internalEventHandler(242, sender, e);
    }

    public static void EventHandler243(object sender, EventArgs e)
    {
        internalEventHandler(243, sender, e);
    }

    public static void EventHandler244(object sender, EventArgs e)
    {
        internalEventHandler(244, sender, e);
    }

    public static void EventHandler245(object sender, EventArgs e)
    {
        internalEventHandler(245, sender, e);
    }

    public static void EventHandler246(object sender, EventArgs e)
    {
        internalEventHandler(246, sender, e);
    }

    public static void EventHandler247(object sender, EventArgs e)
    {
        internalEventHandler(247, sender, e);
    }

    public static void EventHandler248(object sender, EventArgs e)
    {
        internalEventHandler(248, sender, e);
    }

    public static void EventHandler249(object sender, EventArgs e)
    {
        internalEventHandler(249, sender, e);
    }

    public static void EventHandler250(object sender, EventArgs e)
    {
        internalEventHandler(250, sender, e);
    }

    public static void EventHandler251(object sender, EventArgs e)
    {
        internalEventHandler(251, sender, e);
    }

    public static void EventHandler252(object sender, EventArgs e)
    {
        internalEventHandler(252, sender, e);
    }

    public static void EventHandler253(object sender, EventArgs e)
    {
        internalEventHandler(253, sender, e);
    }

    public static void EventHandler254(object sender, EventArgs e)
    {
        internalEventHandler(254, sender, e);
    }

    public static void EventHandler255(object sender, EventArgs e)
    {
        internalEventHandler(255, sender, e);
    }

    public static void EventHandler256(object sender, EventArgs e)
    {
        internalEventHandler(256, sender, e);
    }

    public static void EventHandler257(object sender, EventArgs e)
    {
        internalEventHandler(257, sender, e);
    }

    public static void EventHandler258(object sender, EventArgs e)
    {
        internalEventHandler(258, sender, e);
    }

    public static void EventHandler259(object sender, EventArgs e)
    {
        internalEventHandler(259, sender, e);
    }

    public static void EventHandler260(object sender, EventArgs e)
    {
        internalEventHandler(260, sender, e);
    }

    public static void EventHandler261(object sender, EventArgs e)
    {
        internalEventHandler(261, sender, e);
    }

    public static void EventHandler262(object sender, EventArgs e)
    {
        internalEventHandler(262, sender, e);
    }

    public static void EventHandler263(object sender, EventArgs e)
    {
        internalEventHandler(263, sender, e);
    }

    public static void EventHandler264(object sender, EventArgs e)
    {
        internalEventHandler(264, sender, e);
    }

    public static void EventHandler265(object sender, EventArgs e)
    {
        internalEventHandler(265, sender, e);
    }

    public static void EventHandler266(object sender, EventArgs e)
    {
        internalEventHandler(266, sender, e);
    }

    public static void EventHandler267(object sender, EventArgs e)
    {
        internalEventHandler(267, sender, e);
    }

    public static void EventHandler268(object sender, EventArgs e)
    {
        internalEventHandler(268, sender, e);
    }

    public static void EventHandler269(object sender, EventArgs e)
    {
        internalEventHandler(269, sender, e);
    }

    public static void EventHandler270(object sender, EventArgs e)
    {
        internalEventHandler(270, sender, e);
    }

    public static void EventHandler271(object sender, EventArgs e)
    {
        internalEventHandler(271, sender, e);
    }

    public static void EventHandler272(object sender, EventArgs e)
    {
        internalEventHandler(272, sender, e);
    }

    public static void EventHandler273(object sender, EventArgs e)
    {
        internalEventHandler(273, sender, e);
    }

    public static void EventHandler274(object sender, EventArgs e)
    {
        internalEventHandler(274, sender, e);
    }

    public static void EventHandler275(object sender, EventArgs e)
    {
        internalEventHandler(275, sender, e);
    }

    public static void EventHandler276(object sender, EventArgs e)
    {
        internalEventHandler(276, sender, e);
    }

    public static void EventHandler277(object sender, EventArgs e)
    {
        internalEventHandler(277, sender, e);
    }

    public static void EventHandler278(object sender, EventArgs e)
    {
        internalEventHandler(278, sender, e);
    }

    public static void EventHandler279(object sender, EventArgs e)
    {
        internalEventHandler(279, sender, e);
    }

    public static void EventHandler280(object sender, EventArgs e)
    {
        internalEventHandler(280, sender, e);
    }

    public static void EventHandler281(object sender, EventArgs e)
    {
        internalEventHandler(281, sender, e);
    }

    public static void EventHandler282(object sender, EventArgs e)
    {
        internalEventHandler(282, sender, e);
    }

    public static void EventHandler283(object sender, EventArgs e)
    {
        internalEventHandler(283, sender, e);
    }

    public static void EventHandler284(object sender, EventArgs e)
    {
        internalEventHandler(284, sender, e);
    }

    public static void EventHandler285(object sender, EventArgs e)
    {
        internalEventHandler(285, sender, e);
    }

    public static void EventHandler286(object sender, EventArgs e)
    {
        internalEventHandler(286, sender, e);
    }

    public static void EventHandler287(object sender, EventArgs e)
    {
        internalEventHandler(287, sender, e);
    }

    public static void EventHandler288(object sender, EventArgs e)
    {
        internalEventHandler(288, sender, e);
    }

    public static void EventHandler289(object sender, EventArgs e)
    {
        internalEventHandler(289, sender, e);
    }

    public static void EventHandler290(object sender, EventArgs e)
    {
        internalEventHandler(290, sender, e);
    }

    public static void EventHandler291(object sender, EventArgs e)
    {
        internalEventHandler(291, sender, e);
    }

    public static void EventHandler292(object sender, EventArgs e)
    {
        internalEventHandler(292, sender, e);
    }

    public static void EventHandler293(object sender, EventArgs e)
    {
        internalEventHandler(293, sender, e);
    }

    public static void EventHandler294(object sender, EventArgs e)
    {
        internalEventHandler(294, sender, e);
    }

    public static void EventHandler295(object sender, EventArgs e)
    {
        internalEventHandler(295, sender, e);
    }

    public static void EventHandler296(object sender, EventArgs e)
    {
        internalEventHandler(296, sender, e);
    }

    public static void EventHandler297(object sender, EventArgs e)
    {
        internalEventHandler(297, sender, e);
    }

    public static void EventHandler298(object sender, EventArgs e)
    {
        internalEventHandler(298, sender, e);
    }

    public static void EventHandler299(object sender, EventArgs e)
    {
        internalEventHandler(299, sender, e);
    }

    public static void EventHandler300(object sender, EventArgs e)
    {
        internalEventHandler(300, sender, e);
    }

    public static void EventHandler301(object sender, EventArgs e)
    {
        internalEventHandler(301, sender, e);
    }

    public static void EventHandler302(object sender, EventArgs e)
    {
        internalEventHandler(302, sender, e);
    }

    public static void EventHandler303(object sender, EventArgs e)
    {
        internalEventHandler(303, sender, e);
    }

    public static void EventHandler304(object sender, EventArgs e)
    {
        internalEventHandler(304, sender, e);
    }

    public static void EventHandler305(object sender, EventArgs e)
    {
        internalEventHandler(305, sender, e);
    }

    public static void EventHandler306(object sender, EventArgs e)
    {
        internalEventHandler(306, sender, e);
    }

    public static void EventHandler307(object sender, EventArgs e)
    {
        internalEventHandler(307, sender, e);
    }

    public static void EventHandler308(object sender, EventArgs e)
    {
        internalEventHandler(308, sender, e);
    }

    public static void EventHandler309(object sender, EventArgs e)
    {
        internalEventHandler(309, sender, e);
    }

    public static void EventHandler310(object sender, EventArgs e)
    {
        internalEventHandler(310, sender, e);
    }

    public static void EventHandler311(object sender, EventArgs e)
    {
        internalEventHandler(311, sender, e);
    }

    public static void EventHandler312(object sender, EventArgs e)
    {
        internalEventHandler(312, sender, e);
    }

    public static void EventHandler313(object sender, EventArgs e)
    {
        internalEventHandler(313, sender, e);
    }

    public static void EventHandler314(object sender, EventArgs e)
    {
        internalEventHandler(314, sender, e);
    }

    public static void EventHandler315(object sender, EventArgs e)
    {
        internalEventHandler(315, sender, e);
    }

    public static void EventHandler316(object sender, EventArgs e)
    {
        internalEventHandler(316, sender, e);
    }

    public static void EventHandler317(object sender, EventArgs e)
    {
        internalEventHandler(317, sender, e);
    }

    public static void EventHandler318(object sender, EventArgs e)
    {
        internalEventHandler(318, sender, e);
    }

    public static void EventHandler319(object sender, EventArgs e)
    {
        internalEventHandler(319, sender, e);
    }

    public static void EventHandler320(object sender, EventArgs e)
    {
        internalEventHandler(320, sender, e);
    }

    public static void EventHandler321(object sender, EventArgs e)
    {
        internalEventHandler(321, sender, e);
    }

    public static void EventHandler322(object sender, EventArgs e)
    {
        internalEventHandler(322, sender, e);
    }

    public static void EventHandler323(object sender, EventArgs e)
    {
        internalEventHandler(323, sender, e);
    }

    public static void EventHandler324(object sender, EventArgs e)
    {
        internalEventHandler(324, sender, e);
    }

    public static void EventHandler325(object sender, EventArgs e)
    {
        internalEventHandler(325, sender, e);
    }

    public static void EventHandler326(object sender, EventArgs e)
    {
        internalEventHandler(326, sender, e);
    }

    public static void EventHandler327(object sender, EventArgs e)
    {
        internalEventHandler(327, sender, e);
    }

    public static void EventHandler328(object sender, EventArgs e)
    {
        internalEventHandler(328, sender, e);
    }

    public static void EventHandler329(object sender, EventArgs e)
    {
        internalEventHandler(329, sender, e);
    }

    public static void EventHandler330(object sender, EventArgs e)
    {
        internalEventHandler(330, sender, e);
    }

    public static void EventHandler331(object sender, EventArgs e)
    {
        internalEventHandler(331, sender, e);
    }

    public static void EventHandler332(object sender, EventArgs e)
    {
        internalEventHandler(332, sender, e);
    }

    public static void EventHandler333(object sender, EventArgs e)
    {
        internalEventHandler(333, sender, e);
    }

    public static void EventHandler334(object sender, EventArgs e)
    {
        internalEventHandler(334, sender, e);
    }

    public static void EventHandler335(object sender, EventArgs e)
    {
        internalEventHandler(335, sender, e);
    }

    public static void EventHandler336(object sender, EventArgs e)
    {
        internalEventHandler(336, sender, e);
    }

    public static void EventHandler337(object sender, EventArgs e)
    {
        internalEventHandler(337, sender, e);
    }

    public static void EventHandler338(object sender, EventArgs e)
    {
        internalEventHandler(338, sender, e);
    }

    public static void EventHandler339(object sender, EventArgs e)
    {
        internalEventHandler(339, sender, e);
    }

    public static void EventHandler340(object sender, EventArgs e)
    {
        internalEventHandler(340, sender, e);
    }

    public static void EventHandler341(object sender, EventArgs e)
    {
        internalEventHandler(341, sender, e);
    }

    public static void EventHandler342(object sender, EventArgs e)
    {
        internalEventHandler(342, sender, e);
    }

    public static void EventHandler343(object sender, EventArgs e)
    {
        internalEventHandler(343, sender, e);
    }

    public static void EventHandler344(object sender, EventArgs e)
    {
        internalEventHandler(344, sender, e);
    }

    public static void EventHandler345(object sender, EventArgs e)
    {
        internalEventHandler(345, sender, e);
    }

    public static void EventHandler346(object sender, EventArgs e)
    {
        internalEventHandler(346, sender, e);
    }

    public static void EventHandler347(object sender, EventArgs e)
    {
        internalEventHandler(347, sender, e);
    }

    public static void EventHandler348(object sender, EventArgs e)
    {
        internalEventHandler(348, sender, e);
    }

    public static void EventHandler349(object sender, EventArgs e)
    {
        internalEventHandler(349, sender, e);
    }

    public static void EventHandler350(object sender, EventArgs e)
    {
        internalEventHandler(350, sender, e);
    }

    public static void EventHandler351(object sender, EventArgs e)
    {
        internalEventHandler(351, sender, e);
    }

    public static void EventHandler352(object sender, EventArgs e)
    {
        internalEventHandler(352, sender, e);
    }

    public static void EventHandler353(object sender, EventArgs e)
    {
        internalEventHandler(353, sender, e);
    }

    public static void EventHandler354(object sender, EventArgs e)
    {
        internalEventHandler(354, sender, e);
    }

    public static void EventHandler355(object sender, EventArgs e)
    {
        internalEventHandler(355, sender, e);
    }

    public static void EventHandler356(object sender, EventArgs e)
    {
        internalEventHandler(356, sender, e);
    }

    public static void EventHandler357(object sender, EventArgs e)
    {
        internalEventHandler(357, sender, e);
    }

    public static void EventHandler358(object sender, EventArgs e)
    {
        internalEventHandler(358, sender, e);
    }

    public static void EventHandler359(object sender, EventArgs e)
    {
        internalEventHandler(359, sender, e);
    }

    public static void EventHandler360(object sender, EventArgs e)
    {
        internalEventHandler(360, sender, e);
    }

    public static void EventHandler361(object sender, EventArgs e)
    {
        internalEventHandler(361, sender, e);
    }

    public static void EventHandler362(object sender, EventArgs e)
    {
        internalEventHandler(362, sender, e);
    }

    public static void EventHandler363(object sender, EventArgs e)
    {
        internalEventHandler(363, sender, e);
    }

    public static void EventHandler364(object sender, EventArgs e)
    {
        internalEventHandler(364, sender, e);
    }

    public static void EventHandler365(object sender, EventArgs e)
    {
        internalEventHandler(365, sender, e);
    }

    public static void EventHandler366(object sender, EventArgs e)
    {
        internalEventHandler(366, sender, e);
    }

    public static void EventHandler367(object sender, EventArgs e)
    {
        internalEventHandler(367, sender, e);
    }

    public static void EventHandler368(object sender, EventArgs e)
    {
        internalEventHandler(368, sender, e);
    }

    public static void EventHandler369(object sender, EventArgs e)
    {
        internalEventHandler(369, sender, e);
    }

    public static void EventHandler370(object sender, EventArgs e)
    {
        internalEventHandler(370, sender, e);
    }

    public static void EventHandler371(object sender, EventArgs e)
    {
        internalEventHandler(371, sender, e);
    }

    public static void EventHandler372(object sender, EventArgs e)
    {
        internalEventHandler(372, sender, e);
    }

    public static void EventHandler373(object sender, EventArgs e)
    {
        internalEventHandler(373, sender, e);
    }

    public static void EventHandler374(object sender, EventArgs e)
    {
        internalEventHandler(374, sender, e);
    }

    public static void EventHandler375(object sender, EventArgs e)
    {
        internalEventHandler(375, sender, e);
    }

    public static void EventHandler376(object sender, EventArgs e)
    {
        internalEventHandler(376, sender, e);
    }

    public static void EventHandler377(object sender, EventArgs e)
    {
        internalEventHandler(377, sender, e);
    }

    public static void EventHandler378(object sender, EventArgs e)
    {
        internalEventHandler(378, sender, e);
    }

    public static void EventHandler379(object sender, EventArgs e)
    {
        internalEventHandler(379, sender, e);
    }

    public static void EventHandler380(object sender, EventArgs e)
    {
        internalEventHandler(380, sender, e);
    }

    public static void EventHandler381(object sender, EventArgs e)
    {
        internalEventHandler(381, sender, e);
    }

    public static void EventHandler382(object sender, EventArgs e)
    {
        internalEventHandler(382, sender, e);
    }

    public static void EventHandler383(object sender, EventArgs e)
    {
        internalEventHandler(383, sender, e);
    }

    public static void EventHandler384(object sender, EventArgs e)
    {
        internalEventHandler(384, sender, e);
    }

    public static void EventHandler385(object sender, EventArgs e)
    {
        internalEventHandler(385, sender, e);
    }

    public static void EventHandler386(object sender, EventArgs e)
    {
        internalEventHandler(386, sender, e);
    }

    public static void EventHandler387(object sender, EventArgs e)
    {
        internalEventHandler(387, sender, e);
    }

    public static void EventHandler388(object sender, EventArgs e)
    {
        internalEventHandler(388, sender, e);
    }

    public static void EventHandler389(object sender, EventArgs e)
    {
        internalEventHandler(389, sender, e);
    }

    public static void EventHandler390(object sender, EventArgs e)
    {
        internalEventHandler(390, sender, e);
    }

    public static void EventHandler391(object sender, EventArgs e)
    {
        internalEventHandler(391, sender, e);
    }

    public static void EventHandler392(object sender, EventArgs e)
    {
        internalEventHandler(392, sender, e);
    }

    public static void EventHandler393(object sender, EventArgs e)
    {
        internalEventHandler(393, sender, e);
    }

    public static void EventHandler394(object sender, EventArgs e)
    {
        internalEventHandler(394, sender, e);
    }

    public static void EventHandler395(object sender, EventArgs e)
    {
        internalEventHandler(395, sender, e);
    }

    public static void EventHandler396(object sender, EventArgs e)
    {
        internalEventHandler(396, sender, e);
    }

    public static void EventHandler397(object sender, EventArgs e)
    {
        internalEventHandler(397, sender, e);
    }

    public static void EventHandler398(object sender, EventArgs e)
    {
        internalEventHandler(398, sender, e);
    }

    public static void EventHandler399(object sender, EventArgs e)
    {
        internalEventHandler(399, sender, e);
    }

    public static void EventHandler400(object sender, EventArgs e)
    {
        internalEventHandler(400, sender, e);
    }

    public static void EventHandler401(object sender, EventArgs e)
    {
        internalEventHandler(401, sender, e);
    }

    public static void EventHandler402(object sender, EventArgs e)
    {
        internalEventHandler(402, sender, e);
    }

    public static void EventHandler403(object sender, EventArgs e)
    {
        internalEventHandler(403, sender, e);
    }

    public static void EventHandler404(object sender, EventArgs e)
    {
        internalEventHandler(404, sender, e);
    }

    public static void EventHandler405(object sender, EventArgs e)
    {
        internalEventHandler(405, sender, e);
    }

    public static void EventHandler406(object sender, EventArgs e)
    {
        internalEventHandler(406, sender, e);
    }

    public static void EventHandler407(object sender, EventArgs e)
    {
        internalEventHandler(407, sender, e);
    }

    public static void EventHandler408(object sender, EventArgs e)
    {
        internalEventHandler(408, sender, e);
    }

    public static void EventHandler409(object sender, EventArgs e)
    {
        internalEventHandler(409, sender, e);
    }

    public static void EventHandler410(object sender, EventArgs e)
    {
        internalEventHandler(410, sender, e);
    }

    public static void EventHandler411(object sender, EventArgs e)
    {
        internalEventHandler(411, sender, e);
    }

    public static void EventHandler412(object sender, EventArgs e)
    {
        internalEventHandler(412, sender, e);
    }

    public static void EventHandler413(object sender, EventArgs e)
    {
        internalEventHandler(413, sender, e);
    }

    public static void EventHandler414(object sender, EventArgs e)
    {
        internalEventHandler(414, sender, e);
    }

    public static void EventHandler415(object sender, EventArgs e)
    {
        internalEventHandler(415, sender, e);
    }

    public static void EventHandler416(object sender, EventArgs e)
    {
        internalEventHandler(416, sender, e);
    }

    public static void EventHandler417(object sender, EventArgs e)
    {
        internalEventHandler(417, sender, e);
    }

    public static void EventHandler418(object sender, EventArgs e)
    {
        internalEventHandler(418, sender, e);
    }

    public static void EventHandler419(object sender, EventArgs e)
    {
        internalEventHandler(419, sender, e);
    }

    public static void EventHandler420(object sender, EventArgs e)
    {
        internalEventHandler(420, sender, e);
    }

    public static void EventHandler421(object sender, EventArgs e)
    {
        internalEventHandler(421, sender, e);
    }

    public static void EventHandler422(object sender, EventArgs e)
    {
        internalEventHandler(422, sender, e);
    }

    public static void EventHandler423(object sender, EventArgs e)
    {
        internalEventHandler(423, sender, e);
    }

    public static void EventHandler424(object sender, EventArgs e)
    {
        internalEventHandler(424, sender, e);
    }

    public static void EventHandler425(object sender, EventArgs e)
    {
        internalEventHandler(425, sender, e);
    }

    public static void EventHandler426(object sender, EventArgs e)
    {
        internalEventHandler(426, sender, e);
    }

    public static void EventHandler427(object sender, EventArgs e)
    {
        internalEventHandler(427, sender, e);
    }

    public static void EventHandler428(object sender, EventArgs e)
    {
        internalEventHandler(428, sender, e);
    }

    public static void EventHandler429(object sender, EventArgs e)
    {
        internalEventHandler(429, sender, e);
    }

    public static void EventHandler430(object sender, EventArgs e)
    {
        internalEventHandler(430, sender, e);
    }

    public static void EventHandler431(object sender, EventArgs e)
    {
        internalEventHandler(431, sender, e);
    }

    public static void EventHandler432(object sender, EventArgs e)
    {
        internalEventHandler(432, sender, e);
    }

    public static void EventHandler433(object sender, EventArgs e)
    {
        internalEventHandler(433, sender, e);
    }

    public static void EventHandler434(object sender, EventArgs e)
    {
        internalEventHandler(434, sender, e);
    }

    public static void EventHandler435(object sender, EventArgs e)
    {
        internalEventHandler(435, sender, e);
    }

    public static void EventHandler436(object sender, EventArgs e)
    {
        internalEventHandler(436, sender, e);
    }

    public static void EventHandler437(object sender, EventArgs e)
    {
        internalEventHandler(437, sender, e);
    }

    public static void EventHandler438(object sender, EventArgs e)
    {
        internalEventHandler(438, sender, e);
    }

    public static void EventHandler439(object sender, EventArgs e)
    {
        internalEventHandler(439, sender, e);
    }

    public static void EventHandler440(object sender, EventArgs e)
    {
        internalEventHandler(440, sender, e);
    }

    public static void EventHandler441(object sender, EventArgs e)
    {
        internalEventHandler(441, sender, e);
    }

    public static void EventHandler442(object sender, EventArgs e)
    {
        internalEventHandler(442, sender, e);
    }

    public static void EventHandler443(object sender, EventArgs e)
    {
        internalEventHandler(443, sender, e);
    }

    public static void EventHandler444(object sender, EventArgs e)
    {
        internalEventHandler(444, sender, e);
    }

    public static void EventHandler445(object sender, EventArgs e)
    {
        internalEventHandler(445, sender, e);
    }

    public static void EventHandler446(object sender, EventArgs e)
    {
        internalEventHandler(446, sender, e);
    }

    public static void EventHandler447(object sender, EventArgs e)
    {
        internalEventHandler(447, sender, e);
    }

    public static void EventHandler448(object sender, EventArgs e)
    {
        internalEventHandler(448, sender, e);
    }

    public static void EventHandler449(object sender, EventArgs e)
    {
        internalEventHandler(449, sender, e);
    }

    public static void EventHandler450(object sender, EventArgs e)
    {
        internalEventHandler(450, sender, e);
    }

    public static void EventHandler451(object sender, EventArgs e)
    {
        internalEventHandler(451, sender, e);
    }

    public static void EventHandler452(object sender, EventArgs e)
    {
        internalEventHandler(452, sender, e);
    }

    public static void EventHandler453(object sender, EventArgs e)
    {
        internalEventHandler(453, sender, e);
    }

    public static void EventHandler454(object sender, EventArgs e)
    {
        internalEventHandler(454, sender, e);
    }

    public static void EventHandler455(object sender, EventArgs e)
    {
        internalEventHandler(455, sender, e);
    }

    public static void EventHandler456(object sender, EventArgs e)
    {
        internalEventHandler(456, sender, e);
    }

    public static void EventHandler457(object sender, EventArgs e)
    {
        internalEventHandler(457, sender, e);
    }

    public static void EventHandler458(object sender, EventArgs e)
    {
        internalEventHandler(458, sender, e);
    }

    public static void EventHandler459(object sender, EventArgs e)
    {
        internalEventHandler(459, sender, e);
    }

    public static void EventHandler460(object sender, EventArgs e)
    {
        internalEventHandler(460, sender, e);
    }

    public static void EventHandler461(object sender, EventArgs e)
    {
        internalEventHandler(461, sender, e);
    }

    public static void EventHandler462(object sender, EventArgs e)
    {
        internalEventHandler(462, sender, e);
    }

    public static void EventHandler463(object sender, EventArgs e)
    {
        internalEventHandler(463, sender, e);
    }

    public static void EventHandler464(object sender, EventArgs e)
    {
        internalEventHandler(464, sender, e);
    }

    public static void EventHandler465(object sender, EventArgs e)
    {
        internalEventHandler(465, sender, e);
    }

    public static void EventHandler466(object sender, EventArgs e)
    {
        internalEventHandler(466, sender, e);
    }

    public static void EventHandler467(object sender, EventArgs e)
    {
        internalEventHandler(467, sender, e);
    }

    public static void EventHandler468(object sender, EventArgs e)
    {
        internalEventHandler(468, sender, e);
    }

    public static void EventHandler469(object sender, EventArgs e)
    {
        internalEventHandler(469, sender, e);
    }

    public static void EventHandler470(object sender, EventArgs e)
    {
        internalEventHandler(470, sender, e);
    }

    public static void EventHandler471(object sender, EventArgs e)
    {
        internalEventHandler(471, sender, e);
    }

    public static void EventHandler472(object sender, EventArgs e)
    {
        internalEventHandler(472, sender, e);
    }

    public static void EventHandler473(object sender, EventArgs e)
    {
        internalEventHandler(473, sender, e);
    }

    public static void EventHandler474(object sender, EventArgs e)
    {
        internalEventHandler(474, sender, e);
    }

    public static void EventHandler475(object sender, EventArgs e)
    {
        internalEventHandler(475, sender, e);
    }

    public static void EventHandler476(object sender, EventArgs e)
    {
        internalEventHandler(476, sender, e);
    }

    public static void EventHandler477(object sender, EventArgs e)
    {
        internalEventHandler(477, sender, e);
    }

    public static void EventHandler478(object sender, EventArgs e)
    {
        internalEventHandler(478, sender, e);
    }

    public static void EventHandler479(object sender, EventArgs e)
    {
        internalEventHandler(479, sender, e);
    }

    public static void EventHandler480(object sender, EventArgs e)
    {
        internalEventHandler(480, sender, e);
    }

    public static void EventHandler481(object sender, EventArgs e)
    {
        internalEventHandler(481, sender, e);
    }

    public static void EventHandler482(object sender, EventArgs e)
    {
        internalEventHandler(482, sender, e);
    }

    public static void EventHandler483(object sender, EventArgs e)
    {
        internalEventHandler(483, sender, e);
    }

    public static void EventHandler484(object sender, EventArgs e)
    {
        internalEventHandler(484, sender, e);
    }

    public static void EventHandler485(object sender, EventArgs e)
    {
        internalEventHandler(485, sender, e);
    }

    public static void EventHandler486(object sender, EventArgs e)
    {
        internalEventHandler(486, sender, e);
    }

    public static void EventHandler487(object sender, EventArgs e)
    {
        internalEventHandler(487, sender, e);
    }

    public static void EventHandler488(object sender, EventArgs e)
    {
        internalEventHandler(488, sender, e);
    }

    public static void EventHandler489(object sender, EventArgs e)
    {
        internalEventHandler(489, sender, e);
    }

    public static void EventHandler490(object sender, EventArgs e)
    {
        internalEventHandler(490, sender, e);
    }

    public static void EventHandler491(object sender, EventArgs e)
    {
        internalEventHandler(491, sender, e);
    }

    public static void EventHandler492(object sender, EventArgs e)
    {
        internalEventHandler(492, sender, e);
    }

    public static void EventHandler493(object sender, EventArgs e)
    {
        internalEventHandler(493, sender, e);
    }

    public static void EventHandler494(object sender, EventArgs e)
    {
        internalEventHandler(494, sender, e);
    }

    public static void EventHandler495(object sender, EventArgs e)
    {
        internalEventHandler(495, sender, e);
    }

    public static void EventHandler496(object sender, EventArgs e)
    {
        internalEventHandler(496, sender, e);
    }

    public static void EventHandler497(object sender, EventArgs e)
    {
        internalEventHandler(497, sender, e);
    }

    public static void EventHandler498(object sender, EventArgs e)
    {
        internalEventHandler(498, sender, e);
    }

    /// <summary>
    /// The highest slot. SubscribedEventNames has length 500, so indices 0 to 499 each have exactly
    /// one handler, and enlarging the array needs a handler for each new index.
    /// </summary>
    public static void EventHandler499(object sender, EventArgs e)
    {
        internalEventHandler(499, sender, e);
    }
    /// <summary>
    /// Adds each .dll in dir by the name LoadWithPartialName takes, without ".dll", and each name
    /// only once. A folder that does not exist adds nothing.
    /// </summary>
    private static void addAssembliesFromDir(ArrayList dllSet, string dir)
    {
        // A missing folder, such as a desktop folder absent from the runtime's installation,
        // returns here before GetFiles would throw.
        if (!System.IO.Directory.Exists(dir))
        {
            return;
        }
        foreach (string file in System.IO.Directory.GetFiles(dir, "*.dll"))
        {
            // The directory and the extension are dropped, so a file System.Data.dll yields
            // System.Data.
            string assemblyName = System.IO.Path.GetFileNameWithoutExtension(file);
            // ArrayList.Contains compares with Equals, so names differing only in case are both
            // kept.
            if (!dllSet.Contains(assemblyName))
            {
                dllSet.Add(assemblyName);
            }
        }
    }
    /// <summary>
    /// No arguments give empty arrays. Otherwise the first candidate, a public constructor when
    /// methodName is null or else a method of that name under the current case rule, whose
    /// parameters each take the argument at their place gives the types and the converted values.
    /// </summary>
    private unsafe void convertArgs(string methodName, tag_dotNetArgs* arguments, ref Type[] argTypes, ref object[] args)
    {
        // A null arguments pointer counts as no arguments.
        int numArgs = (arguments == null) ? 0 : (*arguments).numArgs;
        if (numArgs == 0)
        {
            argTypes = new Type[0];
            args = new object[0];
            return;
        }
        // Constructors come from GetConstructors, which lists only public instance ones. Methods
        // come from GetMethods with bindingAttr_, public instance and static alike. Reflection
        // promises no order, so with Foo(int) and Foo(double) both able to take the number 3,
        // either one may win.
        MethodBase[] candidates = (methodName == null) ? (MethodBase[])type_.GetConstructors() : type_.GetMethods(bindingAttr_);
        foreach (MethodBase candidate in candidates)
        {
            ParameterInfo[] parameters = candidate.GetParameters();
            // The arity must match and, for methods, so must the name. The name is compared
            // ignoring case only while IgnoreCase is set, so "tostring" matches ToString only
            // then.
            if (parameters.Length != numArgs || (methodName != null && string.Compare(candidate.Name, methodName, (bindingAttr_ & BindingFlags.IgnoreCase) != 0) != 0))
            {
                continue;
            }
            Type[] candidateTypes = new Type[numArgs];
            object[] candidateArgs = new object[numArgs];
            try
            {
                for (int i = 0; i < numArgs; ++i)
                {
                    candidateTypes[i] = parameters[i].ParameterType;
                    // Each value is converted to this candidate's parameter type. For example, a
                    // string sent to Foo(int) throws here, and Foo(string), if present, is tried
                    // next.
                    candidateArgs[i] = convertInput(candidateTypes[i], (*arguments).argTypes[i], (*arguments).argValues[i], (*arguments).argSizes[i]);
                }
            }
            catch (System.Exception)
            {
                // An argument that this candidate's parameter does not take moves on to the next.
                continue;
            }
            // Both the types and the already converted values are returned, so the caller uses
            // these exact objects without converting again.
            argTypes = candidateTypes;
            args = candidateArgs;
            GC.KeepAlive(this);
            return;
        }
        // No candidate took every argument. The message differs according to whether a constructor
        // or a method was being sought.
        if (methodName == null)
        {
            throw new System.Exception("Could not construct object: " + type_.FullName);
        }
        throw new System.Exception("Could not find method: " + methodName);
    }
    /// <summary>
    /// Turns one host value into type. A number is its invariant text and must fit exactly, bool
    /// from 0 or 1. A string fills the string-like types of isStringType, one character for a
    /// char, byte or sbyte. An object is the id of a wrapper whose instance type accepts. Anything
    /// else throws.
    /// </summary>
    private unsafe static object convertInput(Type type, tag_dotNetType valueType, sbyte* value, uint valueSize)
    {
        // Exactly valueSize bytes are read, regardless of any NUL in them, so the host must pass
        // the true length.
        string text = new string(value, 0, (int)valueSize);
        if (valueType == tag_dotNetType.pvxDotNetNum)
        {
            // Invariant parsing means "1.5" is one and a half on any machine and a comma is never
            // a decimal mark. Text that is not a number throws FormatException from here rather
            // than reaching the message below.
            double number = double.Parse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
            TypeCode typeCode = Type.GetTypeCode(type);
            // Only 0 and 1 become a bool. A value such as 2 falls through to the final throw.
            if (typeCode == TypeCode.Boolean && (number == 0 || number == 1))
            {
                return number == 1;
            }
            // byte and sbyte are string-like here, so the numeric types start at Int16.
            if (typeCode >= TypeCode.Int16 && typeCode <= TypeCode.Decimal)
            {
                // For the integer types ChangeType rounds to the nearest whole number, with halves
                // going to even, so 2.5 becomes 2 and fails the check below while 3.0 becomes 3
                // and passes. A value beyond an integer type's range throws OverflowException here
                // instead.
                object converted = Convert.ChangeType(number, type, System.Globalization.CultureInfo.InvariantCulture);
                // A fraction rounded away or a value that the type cannot hold reads back as
                // another number.
                if (Convert.ToDouble(converted, System.Globalization.CultureInfo.InvariantCulture) == number)
                {
                    return converted;
                }
            }
        }
        else if (valueType == tag_dotNetType.pvxDotNetString && isStringType(type))
        {
            // A string parameter takes the text whole, including an empty one.
            if (type == typeof(string))
            {
                return text;
            }
            // Arrays are filled with their element type. A lone char, byte or sbyte is first built
            // as a one-element array and unpacked below.
            Type elementType = type.IsArray ? type.GetElementType() : type;
            Array chars = Array.CreateInstance(elementType, text.Length);
            for (int i = 0; i < text.Length; ++i)
            {
                // A byte or sbyte takes the character's code, which must fit in 8 bits.
                if (elementType == typeof(char))
                {
                    chars.SetValue(text[i], i);
                }
                else if (elementType == typeof(byte))
                {
                    // checked throws OverflowException for a character whose code is above 255,
                    // for example code 300.
                    chars.SetValue(checked((byte)text[i]), i);
                }
                else
                {
                    // The byte is reinterpreted without a further range check. Character 200 gives
                    // byte 200 and then sbyte -56, which outputObject turns back into character
                    // 200.
                    chars.SetValue(unchecked((sbyte)checked((byte)text[i])), i);
                }
            }
            if (type.IsArray)
            {
                return chars;
            }
            // A single char, byte or sbyte needs text of exactly one character. Empty or longer
            // text reaches the final throw.
            if (text.Length == 1)
            {
                return chars.GetValue(0);
            }
        }
        else if (valueType == tag_dotNetType.pvxDotNetObject)
        {
            // The text is a wrapper id, and the wrapped instance, not the wrapper itself, is what
            // gets passed on.
            object instance = ObjList.GetObj(ulong.Parse(text, System.Globalization.CultureInfo.InvariantCulture)).GetInstance();
            // IsInstanceOfType is false for a null instance, so a wrapper that holds no instance
            // is refused.
            if (type.IsInstanceOfType(instance))
            {
                return instance;
            }
        }
        // Every combination not returned above ends here, including a number for a string
        // parameter and a string for a numeric one.
        throw new System.Exception("Could not convert input to " + type.FullName + ": " + text);
    }
    /// <summary>
    /// Removes each occurrence of "NotPvx_" from the host's name, wherever it appears and
    /// regardless of case. "NotPvx_Text" and "notpvx_Text" both become "Text", and names without
    /// the marker pass through unchanged.
    /// </summary>
    private unsafe static string convertMemberName(sbyte* memberName)
    {
        string memberNameString = new string(memberName);

        string marker = "NotPvx_";

        return System.Text.RegularExpressions.Regex.Replace(memberNameString, marker, "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
    }
    /// <summary>
    /// Slot index of the object whose instance raised the event names the event. The host's
    /// callback gets that object's id, the event's name and a handle for e.
    /// </summary>
    private static void internalEventHandler(int index, object sender, EventArgs e)
    {
        // Read once into a local, so the null test and the call use the same delegate.
        Module1.DotNetEventCallback callback = Module1.eventCallback;
        DotNetInfo info = null;
        if (callback == null)
        {
            return;
        }
        // ObjList.list is searched in order for a wrapper whose instance is the sender by
        // reference and whose slot at this index is in use. Two wrappers around one object with
        // the same slot filled resolve to the first.
        foreach (DotNetInfo candidate in ObjList.list)
        {
            if (candidate.instance_ == sender && candidate.SubscribedEventNames[index] != null)
            {
                info = candidate;
                break;
            }
        }
        if (info == null)
        {
            // No wrapper matched, for example after an unsubscribe or when the event reports a
            // different sender, so the event is dropped.
            return;
        }
        // The event name comes from the found wrapper's slot, and e is wrapped as a new object in
        // ObjList each time an event is raised.
        callback(info.Id(), info.SubscribedEventNames[index], wrapObject(e));
    }
    /// <summary>
    /// The types that outputObject and typeToEnumType treat as numbers. bool is included but is
    /// written as 1 or 0 before this test runs. byte is absent because it is string-like, and float
    /// and decimal are absent, so they go out as object ids.
    /// </summary>
    private static bool isNumType(Type typeToCheck)
    {
        Type[] numTypes = new Type[9] { typeof(bool), typeof(double), typeof(short),
        typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(double) };

        for (int i = 0; i < numTypes.Length; ++i)
        {
            if (typeToCheck == numTypes[i])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Types exchanged with the host as text: string itself, single chars and byte-sized values,
    /// and arrays of those three. The same list drives the "$" suffix in GetMemberNames,
    /// convertInput's string branch and typeToEnumType.
    /// </summary>
    private static bool isStringType(Type typeToCheck)
    {
        Type[] stringTypes = new Type[7] { typeof(string), typeof(byte), typeof(sbyte), typeof(char), typeof(char[]), typeof(byte[]), typeof(sbyte[]) };

        for (int i = 0; i < stringTypes.Length; ++i)
        {
            if (typeToCheck == stringTypes[i])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Hands value to the host as text: a number in invariant culture with bool as 1 or 0, a
    /// string-like value as its characters, null as empty text, and any other object as the id of
    /// a new wrapper in ObjList. A null buf only writes the size the host must supply, text and
    /// terminating NUL, into *buf_size, and then GetNextId predicts the wrapper's id.
    /// </summary>
    internal unsafe static void outputObject(object value, sbyte* buf, uint* buf_size)
    {
        string text;
        if (value == null)
        {
            // null becomes empty text, so the host receives the same result as for an empty
            // string.
            text = "";
        }
        else if (value is bool)
        {
            // Tested before isNumType, which also lists bool, because Convert.ToString would give
            // "True" or "False".
            text = ((bool)value) ? "1" : "0";
        }
        else if (isNumType(value.GetType()))
        {
            // For example, 1.5 gives "1.5" even where the culture uses a comma, and 1e20 gives
            // "1E+20".
            text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        else if (value is string)
        {
            text = (string)value;
        }
        else if (isStringType(value.GetType()))
        {
            // Arrays give one character for each element, and so does a single char, byte or sbyte.
            System.Text.StringBuilder chars = new System.Text.StringBuilder();
            // A lone char, byte or sbyte is not enumerable, so it is put in a one-element array
            // and goes through the same loop.
            foreach (object element in (value as IEnumerable) ?? new object[] { value })
            {
                // A char is kept as it is. A byte or sbyte keeps its low 8 bits as the character
                // code, so byte 65 gives "A" and sbyte -56 gives character 200.
                chars.Append((element is char) ? (char)element : (char)(Convert.ToInt32(element) & 0xFF));
            }
            text = chars.ToString();
        }
        else if (buf == null)
        {
            // This is only sizing. No wrapper is created, and the predicted id just fixes the
            // length.
            text = GetNextId().ToString();
        }
        else
        {
            // The wrapper is created on the writing call, and every such call creates a new one.
            text = wrapObject(value).ToString();
        }
        // Pins the string so that its characters can be passed to WideCharToMultiByte by pointer.
        fixed (char* wideText = text)
        {
            // CP_ACP, the code page that new string(sbyte*) reads the host's bytes back with.
            if (buf == null)
            {
                *buf_size = (uint)Module1.WideCharToMultiByte(0u, 0u, wideText, text.Length, null, 0, null, null) + 1u;
            }
            else if (*buf_size > 0u)
            {
                // Text too long for the buffer is cut to the characters whose bytes fit before the
                // NUL. Each character takes at least one byte.
                int length = Math.Min(text.Length, (int)*buf_size - 1);
                // Example: with *buf_size 4 and the text "hello", length starts at 3, and "hel"
                // needs 3 bytes, which fit. A last character needing two bytes would lower length
                // by one.
                while (Module1.WideCharToMultiByte(0u, 0u, wideText, length, null, 0, null, null) > (int)*buf_size - 1)
                {
                    --length;
                }
                // The conversion returns the number of bytes written, so the NUL goes right after
                // them.
                buf[Module1.WideCharToMultiByte(0u, 0u, wideText, length, buf, (int)*buf_size - 1, null, null)] = 0;
            }
        }
    }
    /// <summary>
    /// Looks up a property under bindingAttr_ and returns it, or null when none has that name. For
    /// an exception whose HResult equals the value tested below, it scans all public properties
    /// instead and returns the first plain one whose name matches under the case rule, or null. Any
    /// other exception is recorded in exceptionMsg_ and replaced by a short message.
    /// </summary>
    private PropertyInfo safeGetProperty(string propName)
    {
        PropertyInfo retProp = null;
        try
        {
            retProp = type_.GetProperty(propName, bindingAttr_);
        }
        catch (System.Exception exception)
        {
            if (exception.HResult == -2147475171)
            {
                // GetProperties() lists public instance and static properties. The case rule is
                // applied by string.Compare below rather than by flags.
                foreach (var property in type_.GetProperties())
                {
                    // Indexers and special-name properties are skipped, the same ones
                    // GetMemberNames leaves out.
                    if (property.GetIndexParameters().Length <= 0 && !property.IsSpecialName)
                    {
                        if (string.Compare(property.Name, propName, (bindingAttr_ & BindingFlags.IgnoreCase) != 0) == 0)
                        {
                            // The first match wins. Reflection promises no order among properties.
                            retProp = property;
                            break;
                        }
                    }
                }
            }
            else
            { setExceptionMsg(exception); throw new System.Exception("Could not get property: " + propName); }
        }
        GC.KeepAlive(this);
        return retProp;
    }
    /// <summary>
    /// Offers the .dll names found in the runtime's own folder and in its desktop counterpart, and
    /// returns the chosen name without its extension. Cancel, or OK with nothing selected, throws,
    /// which ends construction with that message.
    /// </summary>
    private string selectAssemblyDialog()
    {
        ArrayList dllSet = new ArrayList();

        // retrieve the .net core runtime directory
        String runtimedir = RuntimeEnvironment.GetRuntimeDirectory();
        // GetRuntimeDirectory gives the folder of the running runtime's core libraries.
        addAssembliesFromDir(dllSet, runtimedir);

        // derive the .net core desktop directory from the .net core runtime directory
        string runtimedesktopdir =
          runtimedir.Replace("Microsoft.NETCore.App", "Microsoft.WindowsDesktop.App");
        // The desktop folder is found by swapping the folder name in the runtime path. A path
        // without that name yields the same folder again, whose names are then all already
        // present.
        addAssembliesFromDir(dllSet, runtimedesktopdir);

        var assemblyDlg = new ListSelectionDialog("Select a System DLL", dllSet);

        if (assemblyDlg.ShowDialog() == DialogResult.OK)
        {
            // OK with nothing selected is handled like Cancel.
            if (assemblyDlg.listBox.SelectedItem != null)
            {
                String outputString =
                  assemblyDlg.listBox.SelectedItem.ToString();
                GC.KeepAlive(this);
                return outputString;
            }
        }

        throw new System.Exception("System DLL selection aborted");
    }
    /// <summary>
    /// Lists the full names of the assembly's types and of the types it forwards elsewhere, and
    /// returns the one picked. As with the assembly list, Cancel or an empty choice throws.
    /// </summary>
    private string selectObjectDialog()
    {
        Type[] types = null;
        int i = 0;

        ArrayList typeNameSet = new ArrayList();

        try
        {
            types = assembly_.GetTypes();
        }
        catch (ReflectionTypeLoadException rte)
        {
            // Types that fail to load make GetTypes throw. The exception still carries the types
            // that did load, with null in place of each failure, and the loop below skips those
            // nulls.
            types = rte.Types;
        }

        for (; i < types.Length; i++)
        {
            Type type = types[i];
            if (type != null)
            {
                typeNameSet.Add(type.FullName);
            }
        }

        // also iterate through forwarded types:
        Type[] forwardedTypes;
        try
        {
            forwardedTypes = assembly_.GetForwardedTypes();
        }
        catch (PlatformNotSupportedException)
        {
            // A runtime that cannot list forwarded types leaves the assembly's own types alone.
            forwardedTypes = new Type[0];
        }

        // Names are added without a duplicate check, so a name found both ways is listed twice.
        for (i = 0; i < forwardedTypes.Length; i++)
        {
            Type type = forwardedTypes[i];
            if (type != null)
            {
                typeNameSet.Add(type.FullName);
            }
        }

        ListSelectionDialog objectDlg =
          new ListSelectionDialog("Select a System Object", typeNameSet);

        if (objectDlg.ShowDialog() == DialogResult.OK)
        {
            if (objectDlg.listBox.SelectedItem != null)
            {
                String outputString =
                  objectDlg.listBox.SelectedItem.ToString();
                GC.KeepAlive(this);
                return outputString;
            }
        }

        throw new System.Exception("System object selection aborted");
    }
    private void setExceptionMsg(Exception err)
    {
        // ToString gives the type, message, stack trace and inner exceptions, not just Message.
        exceptionMsg_ = err.ToString();
        GC.KeepAlive(this);
    }
    /// <summary>
    /// Maps a .NET type to the host's three kinds. isNumType types, including bool, are numbers,
    /// isStringType types are strings, and everything else is an object id. For example, int maps
    /// to number, char[] to string and DateTime to object.
    /// </summary>
    private static tag_dotNetType typeToEnumType(Type typeToConvert)
    {
        tag_dotNetType returnType;
        if (isNumType(typeToConvert))
        {
            returnType = tag_dotNetType.pvxDotNetNum;
        }
        else
        {
            if (!isStringType(typeToConvert))
            {
                returnType = tag_dotNetType.pvxDotNetObject;
            }
            else
            {
                returnType = tag_dotNetType.pvxDotNetString;
            }
        }
        return returnType;
    }

    /// <summary>
    /// Wraps an object for the host and returns the id it is known by from then on.
    /// </summary>
    private static ulong wrapObject(object value)
    {
        // The new wrapper takes a fresh id from the counter and can be found through ObjList from
        // this call on. The same object wrapped twice gets two ids.
        DotNetInfo info = new DotNetInfo(value.GetType().Assembly, value.GetType(), value);
        ObjList.list.Add(info);
        return info.Id();
    }

    /// <summary>
    /// Only the disposing path does any work. With false, nothing is released.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            finalExit();
        }
    }
    public void Dispose()
    {
        Dispose(true);
        // Tells the runtime not to run a finalizer for this object, since cleanup has already
        // happened.
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Shared by all wrappers. Each successful constructor adds 1 and takes the new value as its
    /// id, and GetNextId reads it plus 1.
    /// </summary>
    private static ulong count_ = 0;
}
