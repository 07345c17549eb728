namespace MailClient.Settings
{
    /// <summary>How the reading pane's scrollbars look: as the theme says (Default), always themed, or the system's.</summary>
    public enum ScrollbarsStyleOptions
    {
        Default,
        Theme,
        System
    }
}
