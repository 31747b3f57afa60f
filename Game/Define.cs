namespace Define {
}
