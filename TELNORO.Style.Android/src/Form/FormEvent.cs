/*
 * Shared enums, delegates and interfaces for form items. Item-level delegates receive a context
 * object or the FMData that changed. The collection-level delegates take the same payload,
 * preceded by the FormCollection that raised it. FMAuditTrail and FMLinkText both report
 * FormStyle.Functional, and FMLinkText raises its value and view changes with FormAction.Input.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Framework.Core.UIKit;

using TELNORO.Style.Android.UIKit;

namespace TELNORO.Style.Android.Form
{
    //==============================================================================================
    //  Enum
    //==============================================================================================
    #region Enum

    public enum FormAction
    {
        System,
        /// <summary>
        /// FMLinkText passes this value both when its link button is clicked and from AddItem.
        /// </summary>
        Input
    }

    /// <summary>
    /// Returned by each FMData subclass through its FormStyle property; the two styles shown here
    /// both report Functional.
    /// </summary>
    public enum FormStyle
    {
        Layout,
        Grouping,
        Functional,
        Prompt
    }

    #endregion

    //==============================================================================================
    //  Delegate
    //==============================================================================================
    #region Delegate

    public delegate void PropertyChangeEventHandler(FMData sender, System.ComponentModel.PropertyChangedEventArgs e);

    public delegate void FormViewChangedEventHandler(FormViewContext context);

    public delegate void FormValueChangedEventHandler(FormValueContext context);

    /// <summary>
    /// Carries only the FMData whose validation changed, with no separate context object.
    /// </summary>
    public delegate void FormValidateChangedEventHandler(FMData data);

    public delegate void FormActionInvokedEventHandler(FormActionContext context);

    //==============================================================================================
    //  Form Collection Eevent
    //==============================================================================================

    public delegate void FormCollectionValueChangedEventHandler(FormCollection collection, FormValueContext context);

    /// <summary>
    /// Same payload as FormValidateChangedEventHandler, with the raising FormCollection added as
    /// the first argument so a listener can tell collections apart.
    /// </summary>
    public delegate void FormCollectionValidateChangedEventHandler(FormCollection collection, FMData data);

    /// <summary>
    /// Matches FormActionInvokedEventHandler, with the raising collection passed first.
    /// </summary>
    public delegate void FormCollectionActionInvokedEventHandler(FormCollection collection, FormActionContext context);

    #endregion


    //==============================================================================================
    //  Interface
    //==============================================================================================
    #region Interface

    /// <summary>
    /// The interface for raising a form validator.
    /// </summary>
    public interface IFormValidator
    {
        bool IsValidated { get; }

        bool Validate();
    }

    /// <summary>
    /// The interface for providing prompt messages to a form validator.
    /// </summary>
    public interface IFormValidatorListerner
    {
        /// <summary>
        /// Returns the prompt for one data item, selected by the given name string.
        /// </summary>
        FormPromptMessage GetPromptMessage(FMData data, string name);
    }

    #endregion

}
