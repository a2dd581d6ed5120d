/*
 * Stand-in for libfenvelix, the second name under which 035's P/Invoke declarations load the
 * native client library. It holds no code: it links to the libxvclient stand-in, so the
 * symbols looked up through this library resolve to the same loaded copy and its state.
 */
